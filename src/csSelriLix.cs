/*
 * Test client for an ad and reward web service, with OnGUI buttons that post forms carrying
 * UserKey and AppKey to pages under BaseUrl. Each request runs in a coroutine tagged with an
 * eWebText value, and replies go to OnLoadWebText, which splits them on '|'. A list reply rebuilds
 * AdList and fills each entry's icon from a PNG cache in persistentDataPath or by download.
 * Downloads are tagged with _ADTexture plus the list index, so OnLoadWebTexture can find the
 * entry. Resuming the app sends a reward check, and the object survives scene loads.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ad entry built from '&amp;'-separated fields: name, app key, icon name, introduction and
/// reward. Fewer than five fields throws IndexOutOfRangeException, and a non-numeric reward throws
/// FormatException.
/// </summary>
public class adItem
{
    public string Name;
    public string AppKey;
    public string IconName;
    public string Introduce;

    public string a_Detail;
    public int a_Reward;

    /// <summary>
    /// Stays null until the icon is loaded from the cache or downloaded.
    /// </summary>
    public Texture2D Texture;

    public adItem(string data)
    {
        string[] DataToken = data.Split('&');

        Name = DataToken[0];
        AppKey = DataToken[1];
        IconName = DataToken[2];
        Introduce = DataToken[3];
        a_Reward = System.Int32.Parse(DataToken[4]);
    }
}

public class csSelriLix : MonoBehaviour
{
    public string AppKey = string.Empty;
    private string UserKey = "SampleUser";

    /// <summary>
    /// Holds the last reply text, or the error text, for display in OnGUI.
    /// </summary>
    private string WebResult = string.Empty;
    public string BaseIconUrl = "http://selrilix.example/Icon";
    public string BaseUrl = "http://selrilix.example:9696/Client/";

    /// <summary>
    /// Rebuilt from scratch by each list reply whose status token is not "0".
    /// </summary>
    private List<adItem> AdList = new List<adItem>();

    public enum eWebText
    {
        _Error = 0,
        _Click = 1,

        _Done = 2,

        _GetReward = 3,

        _GetList = 4,

        _GameFeed = 5,
        _RankingFeed = 6,

        /// <summary>
        /// Base offset for texture requests: the tag 10000 + i carries list index i through a
        /// single int.
        /// </summary>
        _ADTexture = 10000
    };

    public IEnumerator iLoadWebTexture(int ReturnIndex, string TextureUrl)
    {
        WWW www = new WWW(TextureUrl);
        yield return www;

        // A null error means the download succeeded.
        if (www.error == null)
        {
            OnLoadWebTexture(true, ReturnIndex, www.texture);
        }
        else
        {
            OnLoadWebTexture(false, ReturnIndex, null);
        }

        www.Dispose();
    }

    public IEnumerator iLoadWebText(int ReturnIndex, string TextureUrl, WWWForm wform)
    {
        WWW www = new WWW(TextureUrl, wform);
        yield return www;


        if (www.error == null)
        {
            // The reply bytes are decoded as UTF-8 and trimmed before being handed on.
            OnLoadWebText(true, ReturnIndex, System.Text.Encoding.UTF8.GetString(www.bytes).Trim());
        }
        else
        {
            OnLoadWebText(false, ReturnIndex, www.error);
        }

        www.Dispose();
    }

    /// <summary>
    /// Reads the device's Settings.Secure android_id through the current activity's content
    /// resolver and uses it as UserKey.
    /// </summary>
    private void GetAndroid_ID()
    {
        AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");

        AndroidJavaClass clsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
        UserKey = clsSecure.CallStatic<string>("getString", objResolver, "android_id");
    }

    void Awake()
    {
        // Keeps the object, its running coroutines and AdList alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("selrilix");
        GetAndroid_ID();
    }

    public void OnApplicationPause(bool pause)
    {
        // Returning from pause sends a reward check with RewardClear set to 1.
        if (pause)
        {
            // Pause Event
        }
        else
        {
            // Pause End Event
            Get_RewardCheck(1);
        }
    }

    /// <summary>
    /// 로드 웹 텍스쳐
    /// </summary>
    /// <param name="Sucess"></param>
    /// <param name="ReturnIndex"></param>
    /// <param name="ReturnValue"></param>
    void OnLoadWebTexture(bool Sucess, int ReturnIndex, System.Object ReturnValue)
    {
        eWebText returnType = (eWebText)ReturnIndex;
        Debug.Log(Sucess + "] OnLoadWebTexture:" + (eWebText)ReturnIndex);

        if (Sucess == false)
        {
            Debug.Log("[Error] OnLoadWebTexture:" + returnType);
            return;
        }

        // Subtracting 10000 turns the tag back into a list slot; for example, tag 10002 maps to
        // AdList[2].
        string TargetFile = Application.persistentDataPath + '/' + Path.GetFileName(AdList[ReturnIndex - (int)eWebText._ADTexture].IconName);
        SaveTextureFile(TargetFile, ReturnValue as Texture2D);

        // The PNG is written to disk before the texture is kept, so later list replies can load it
        // from the cache instead.
        AdList[ReturnIndex - (int)eWebText._ADTexture].Texture = (ReturnValue as Texture2D);
    }

    /// <summary>
    /// 텍스쳐 Texture2D 파일을 저장합니다.
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="SaveImage"></param>
    public static void SaveTextureFile(string fileName, Texture2D SaveImage)
    {
        System.IO.File.WriteAllBytes(fileName, SaveImage.EncodeToPNG());
    }

    /// <summary>
    /// 텍스쳐 Texture2D 파일을 로드합니다.
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static Texture2D LoadTextureFile(string fileName)
    {
        // The 4x4 size is only a starting point that LoadImage replaces; a decode failure returns
        // null.
        Texture2D LoadTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);

        if (LoadTexture.LoadImage(System.IO.File.ReadAllBytes(fileName)) == false)
            return null;

        return LoadTexture;
    }

    void OnLoadWebText(bool Sucess, int ReturnIndex, System.Object ReturnValue)
    {
        string returnText = (string)ReturnValue;
        eWebText returnType = (eWebText)ReturnIndex;

        returnText = returnText.Trim();

        // WebResult is set before the success check, so errors are shown on screen as well.
        WebResult = returnText;
        if (Sucess == false)
        {
            Debug.Log("[Error] OnLoadWebText:" + returnType + " / " + returnText);
            return;
        }
        else
        {
            // Success Data console output
            Debug.Log("OnLoadWebText:" + returnType + " / " + Sucess + " / " + returnText);
        }

        // The first token is a status, and the rest are ad entries.
        string[] DataToken = returnText.Split('|');

        switch (returnType)
        {
            case eWebText._GetList:
                // A status of "0" leaves the current AdList untouched.
                if (DataToken[0] == "0")
                    break;

                Debug.Log("OnLoadWebText:Log 출력");
                AdList.Clear();
                for (int i = 1; i < DataToken.Count(); i++)
                {
                    // Tokens shorter than five characters, such as the empty string after a
                    // trailing '|', are skipped.
                    if (DataToken[i].Trim().Length < 5)
                        continue;

                    AdList.Add(new adItem(DataToken[i]));

                    string TargetFile = Application.persistentDataPath + '/' + Path.GetFileName(AdList[AdList.Count() - 1].IconName);
                    // The icon is downloaded only when no cached file exists; the new entry's
                    // index becomes the download tag.
                    if (System.IO.File.Exists(TargetFile) == false)
                    {
                        RevEventImage(AdList.Count() - 1, AdList[AdList.Count() - 1].IconName);
                    }
                    else
                    {
                        AdList[AdList.Count() - 1].Texture = LoadTextureFile(TargetFile);
                    }
                }
                break;

            case eWebText._Click:
                {
                    //Result / AppLink 출력

                    //AppLink로 앱주소 확인 이후 이동
                    if (DataToken.Count() < 2)
                        break;
                    // The second token is the app link, which is opened directly.
                    Application.OpenURL(DataToken[1]);
                }
                break;

            case eWebText._GetReward:
                // Reward replies are only logged and stored in WebResult.
                break;
        }
    }

    //---------------------------------------------------------------------------------------------------------
    // 웹 파일을 받아옵니다. - 광고 이미지
    public void RevEventImage(int index, string FileName)
    {
        StartCoroutine(iLoadWebTexture((int)eWebText._ADTexture + index, BaseIconUrl + "/" + FileName));
    }

    //---------------------------------------------------------------------------------------------------------
    public void BaseData(WWWForm wform)
    {
        wform.AddField("UserKey", UserKey);    // 단말기 고유값 - 안드로이드 : android_id
        wform.AddField("AppKey", AppKey);
    }

    //---------------------------------------------------------------------------------------------------------
    public void Get_GetList()
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);

        StartCoroutine(iLoadWebText((int)eWebText._GetList, BaseUrl + "GetList.aspx", wform));
    }

    // 게임을 실행 시 데이터 전송
    public void Get_GameStart()
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);

        // The GameStart reply is tagged _GetList, so it is parsed as an ad list.
        StartCoroutine(iLoadWebText((int)eWebText._GetList, BaseUrl + "GameStart.aspx", wform));
    }

    public void Get_Click(string DestAppKey)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("DestAppKey", DestAppKey);

        StartCoroutine(iLoadWebText((int)eWebText._Click, BaseUrl + "Click.aspx", wform));
    }

    public void Get_RewardCheck(int RewardClear)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("RewardClear", RewardClear);    // 0:1(완료시 지급)

        StartCoroutine(iLoadWebText((int)eWebText._GetReward, BaseUrl + "RewardCheck.aspx", wform));
    }

    /// <summary>
    /// FeedType is not sent; only GameFeed goes into the form.
    /// </summary>
    public void Get_GameFeed(int FeedType, string GameFeed)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("GameFeed", GameFeed);    // Content

        StartCoroutine(iLoadWebText((int)eWebText._GameFeed, BaseUrl + "GameFeed.aspx", wform));
    }

    public void Get_RankingFeed(int RankingFeed)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("RankingFeed", RankingFeed);    // Content

        StartCoroutine(iLoadWebText((int)eWebText._RankingFeed, BaseUrl + "RankingFeed.aspx", wform));
    }

    //--------------------------------------------------------------------------------------------
    // GUI
    void OnGUI()
    {
        GUI.Label(new Rect(0, 50, 1000, 100), "Appkey : " + AppKey);

        // Each control adds gap to posY before use, so the first row sits at y=70 and each later
        // row is 70 px lower.
        int posY = 0; int gap = 70;

        GUI.Label(new Rect(0, posY += gap, 1000, gap), "AndroidId>" + UserKey);

        if (GUI.Button(new Rect(0, posY += gap, 300, gap), "프로그램시작\nGet_GameStart"))
            Get_GameStart();

        if (GUI.Button(new Rect(0, posY += gap, 300, gap), "리스트\n(GetList)"))
            Get_GetList();

        if (GUI.Button(new Rect(0, posY += gap, 300, gap), "광고진행체크\nRewardCheck(0)"))
            Get_RewardCheck(0);

        if (GUI.Button(new Rect(0, posY += gap, 300, gap), "광고진행완료\nRewardCheck(1)"))
            Get_RewardCheck(1);

        if (GUI.Button(new Rect(0, posY += gap, 300, gap), "게임정보\nGameFeed('5 Level Up')"))
            Get_GameFeed(1, "Level up 5");


        if (GUI.Button(new Rect(0, posY += gap, 300, gap), "랭킹정보\nRankingFeed(100)"))
            Get_RankingFeed(UnityEngine.Random.Range(100, 1000));

        if (GUI.Button(new Rect(0, posY += gap, 300, gap), "종료"))
            Application.Quit();

        GUI.Label(new Rect(0, posY += gap, 1000, gap), "Result>" + WebResult);

        int rowOffset = 0;
        // Ad rows form a right-hand column starting at y=100, 90 px apart; posY is reassigned here
        // but not read again.
        foreach (adItem it in AdList)
        {
            GUI.Label(new Rect(450, posY = 100 + rowOffset, 200, 30), it.Name);
            GUI.Label(new Rect(450, posY = 130 + rowOffset, 550, 60), it.Introduce);
            if (GUI.Button(new Rect(1000, posY = 100 + rowOffset, 75, 75), "Click"))
            {
                // The reply is handled by the _Click case, which opens the returned link.
                Get_Click(it.AppKey);
            }

            if(it.Texture != null)
                GUI.DrawTexture(new Rect(350, posY = 100 + rowOffset, 75, 75), it.Texture);

            rowOffset += 90;
        }
    }
}

  /*
   * Scene-wide UI helper reached through its singleton. Awake switches the listed objects off or
   * on. The other methods show the network popup, one child of the system error panel picked by a
   * key, staggered slide notices, and the rebirth popups. popUpManager is fetched in Start, so
   * CheckForRebirthLv and PopUpRebirthTip need Start to have run first.
   */
  using System;
  using UnityEngine;

  public class HBUtility : MonoSingleton<HBUtility>
  {
      public GameObject[] diableObjs;
      public GameObject[] enableObjs;
      public GameObject popUpNetworkConnection;
      public GameObject systemPopPanel;
      public HBSlidePopUpManager slidePopUpManager;
      /// <summary>
      /// Wait before the next slide notice. It grows by 0.3 s for each queued notice until a
      /// coroutine resets it.
      /// </summary>
      float addSlideDelay = 0f;
      public GameObject HBPopUp;
      HBPoUpManager popUpManager;
      bool isRebirthSceneInit; 
      // Use this for initialization
      void Awake()
      {
          // The null checks let either list be left unassigned.
          if (diableObjs != null)
          {
              foreach (GameObject o in diableObjs)
              {
                  o.SetActive(false);
              }
          }
          if (enableObjs != null)
          {
              foreach (GameObject o in enableObjs)
              {
                  o.SetActive(true);
              }
          }
      }

      void Start()
      {
          popUpManager = this.HBPopUp.GetComponent<HBPoUpManager>();
      }
      
      public void EnableNetworkConnectionPopUp()
      {
          popUpNetworkConnection.SetActive(true);
          Debug.Log("Network Connection PopUp!!");
      }

      public void DisableNetworkConnectionPopUp()
      {
          popUpNetworkConnection.SetActive(false);
          Debug.Log("Network Connection Close");
      }

      /// <summary>
      /// The children of the panel's first child are picked by index: service 0, client 1,
      /// clientForce 2, block 3, upgrade 4. Every call hides them all first, so at most one is
      /// shown. An unknown key leaves the panel active with nothing shown and returns null.
      /// </summary>
      public GameObject showSystemPop(string what, bool pass=false)
      {
          systemPopPanel.SetActive(true);
	
          //初期化
          foreach (Transform child in systemPopPanel.transform.GetChild(0))
          {
              child.gameObject.SetActive(false);
          }
	
          // When pass is set, the panel is closed after the reset and null is returned, whatever
          // the key.
          if (pass == true)
          {
              systemPopPanel.SetActive(false);
              return null;
          }
	
          //サーバー側エラー
          if (what == "service")
          {
              systemPopPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
              return systemPopPanel.transform.GetChild(0).GetChild(0).gameObject;
          }
	
          //クライアントエラー
          if (what == "client")
          {
              systemPopPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
              return systemPopPanel.transform.GetChild(0).GetChild(1).gameObject;
          }
	
          //クライアント強制エラー
          if (what == "clientForce")
          {
              systemPopPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
              return systemPopPanel.transform.GetChild(0).GetChild(2).gameObject;
          }
	
          //BAN関連エラー
          if (what == "block")
          {
              systemPopPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
              return systemPopPanel.transform.GetChild(0).GetChild(3).gameObject;
          }
	
          //アップグレード要求エラー
          if (what == "upgrade")
          {
              systemPopPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
              return systemPopPanel.transform.GetChild(0).GetChild(4).gameObject;
          }
	
          return null;
      }

      /// <summary>
      /// Each call schedules its notice with the current delay and then adds 0.3 s, so three quick
      /// calls wait 0, 0.3 and 0.6 s.
      /// </summary>
      public void ShowSlidePopUp(int heroID, int skillNo)
      {
          StartCoroutine(DelayShowSlidePopUp(heroID,skillNo,addSlideDelay));
          addSlideDelay += 0.3f;
      }

      System.Collections.IEnumerator DelayShowSlidePopUp(int heroID, int skillNo, float delayTime)
      {
          yield return new WaitForSeconds(delayTime);
          slidePopUpManager.AddSlidePopUp(heroID, skillNo);
          yield return new WaitForEndOfFrame();
          // The delay is reset once the last queued notice has shown (or past 2 s), so a lone
          // notice shows at once.
          if (addSlideDelay >= 2f || addSlideDelay <= delayTime + 0.3f)
          {
              // Tracing three calls: the third coroutine has delayTime 0.6 and finds 0.9, which
              // equals 0.6 + 0.3, so it resets the delay. The first finds 0.9 > 0.3 and leaves it.
              addSlideDelay = 0f;
          }
      }

      public bool CheckForRebirthLv()
      {
          // int.Parse throws if the stored level is not an integer string. Example: with a
          // required level of 100, user level 80 shows the popup and returns false, while level
          // 100 returns true.
          int userLv = int.Parse(MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.LV, USER_COLUMN.VALUE));

          if (!(userLv >= MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 59)))
          {
              popUpManager.title.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 217);
              // The @1 placeholder in the message is replaced with the required level, read from
              // the same formula cell.
              popUpManager.content.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 218).Replace("@1",MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.FORMULA, 1, 59));
              popUpManager.buttonLabel.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 219);
              HBPopUp.SetActive(true);

              return false;
          }
          else
          {
              return true;
          }
          
      }

      public bool IsRebirthSceneInit { get { return isRebirthSceneInit; } set { isRebirthSceneInit = value; } }

      /// <summary>
      /// Shows the rebirth tip in the shared popup and marks the rebirth scene as not initialized.
      /// </summary>
      public void PopUpRebirthTip()
      {
          popUpManager.title.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 220);
          popUpManager.content.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 221);
          popUpManager.buttonLabel.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 222);
          HBPopUp.SetActive(true);
          isRebirthSceneInit = false;
      }

  }

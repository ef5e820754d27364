/*
 * Plays two timed UI effects: an unlock effect showing a hero's texture, race and name for two
 * seconds, and one of four transcend effects showing the hero's texture for three seconds. Callers
 * pass one-based hero numbers into the parallel per-hero arrays. Each play is a coroutine kept in
 * a field, so a repeat request stops the previous run of that effect first. In test mode, Awake
 * plays the unlock effect for heroes in turn and Start checks the inspector data.
 */
using UnityEngine;
using System.Collections;

public class HeroesEnableEffect : MonoSingleton<HeroesEnableEffect> 
{
    public GameObject heroesEnableEffectPrefab;
    public UITexture[] heroUITextures;
    public UILabel[] heroNameLabel;
    public Texture[] heroesTextures;
    public string[] heroesRaceName;
    public string[] heroesName;

    private Texture currentHeroTexture;
    private string currentRaceName;
    private string currentHeroName;

    public bool isAllHeroesUnlockPlayTest = false;

    /// <summary>
    /// Expected length of the per-hero arrays, checked by DataCheck; also the hero count of the
    /// transcend test.
    /// </summary>
    private int heroesNum = 12;

    /// <summary>
    /// Slot n-1 holds transcend level n; Awake initializes every slot, so each must be assigned.
    /// </summary>
    public HeroesTranscendEffect[] transcendEffect = new HeroesTranscendEffect[4];

    private IEnumerator heroEnableRoutine;
    private IEnumerator[] transcendRoutine = new IEnumerator[4];

	/// <summary>
	/// Only outside test mode does the object survive scene loads and start hidden.
	/// </summary>
	void Awake () 
    {
        if(isAllHeroesUnlockPlayTest)
        {
            Debug.LogError("Now Test Mode Enabled: All Heroes Unlock FX");
            StartCoroutine(AllHeroesUnlockPlayTest());
        }
        else
        {
            DontDestroyOnLoad(transform.gameObject);
            heroesEnableEffectPrefab.SetActive(false);
        }

        InitTranscendEffect();
	}

    void Start()
    {
        if(isAllHeroesUnlockPlayTest)
        {
            DataCheck();
        }
    }

    /// <summary>
    /// Hero 1 reads element 0 of each per-hero array; 0 or a number past the arrays throws.
    /// </summary>
    public void PlayToHeroEnableEffect(int heroIndexNo)
    {
        currentHeroTexture = heroesTextures[heroIndexNo - 1];
        currentRaceName = heroesRaceName[heroIndexNo - 1];
        currentHeroName = heroesName[heroIndexNo - 1];

        // Stopping first cancels an earlier unlock effect, whose pending hide would otherwise cut the
        // new one short; transcend effects and the test coroutine keep running.
        if (heroEnableRoutine != null) StopCoroutine(heroEnableRoutine);
        heroesEnableEffectPrefab.SetActive(false);
        heroEnableRoutine = HeroEnableEffect();
        StartCoroutine(heroEnableRoutine);
    }

    /// <summary>
    /// Both textures get the same image, and the labels get race then name; the effect is shown
    /// after end of frame and hidden two seconds later.
    /// </summary>
    IEnumerator HeroEnableEffect()
    {
        heroUITextures[0].mainTexture = currentHeroTexture;
        heroUITextures[1].mainTexture = currentHeroTexture;

        heroNameLabel[0].text = currentRaceName;
        heroNameLabel[1].text = currentHeroName;

        yield return new WaitForEndOfFrame();
        heroesEnableEffectPrefab.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        heroesEnableEffectPrefab.SetActive(false);
    }

    /// <summary>
    /// Only logs errors for missing or wrongly sized inspector arrays; it changes nothing.
    /// </summary>
    void DataCheck()
    {
        if(heroesEnableEffectPrefab == null)
        {
            Debug.LogError("No data: heroesEnableEffectPrefab");
        }

        if(heroUITextures == null)
        {
            Debug.LogError("No data: heroUITextures");
        }
        else if(heroUITextures.Length != 2)
        {
            Debug.LogError("HeroUITextures are not 12");
        }

        if(heroNameLabel == null)
        {
            Debug.LogError("No data: heroNameLabel");
        }
        else if(heroNameLabel.Length != 2)
        {
            Debug.LogError("heroNameLabels are not enough");
        }
        if(heroesTextures == null)
        {
            Debug.LogError("No data: heroesTextures");
        }
        else if(heroesTextures.Length != heroesNum)
        {
            Debug.LogError("heroesTextures are not enough");
        }

        if(heroesRaceName == null)
        {
            Debug.LogError("No data: heroesRaceName");
        }
        else if(heroesRaceName.Length != heroesNum)
        {
            Debug.LogError("heroesTextures are not enough");
        }

        if(heroesName == null)
        {
            Debug.LogError("No data: heroesName");
        }
        else if(heroesName.Length != heroesNum)
        {
            Debug.LogError("No data: heroesName");
        }
    }

    /// <summary>
    /// Plays heroes 2 to 12 (i + 2 for i from 0 to 10), five seconds apart.
    /// </summary>
    IEnumerator AllHeroesUnlockPlayTest()
    {
        for(int i = 0; i < 11; i++)
        {
            PlayToHeroEnableEffect(i + 2);
            yield return new WaitForSeconds(5.0f);
        }
    }

    void InitTranscendEffect()
    {
        for(int i = 0; i < transcendEffect.Length; i++)
        {
            transcendEffect[i].InitTranscendEffect();
        }
    }

    /// <summary>
    /// Example: hero 3 at level 2 puts heroesTextures[2] on transcendEffect[1].
    /// </summary>
    public void PlayToHeroTranscendEffect(int heroIndexNo, int transLv)
    {
        transcendEffect[transLv - 1].SetCharaterTexutres(heroesTextures[heroIndexNo - 1]);

        // Only an earlier play of the same transcend effect is stopped, whose pending hide would
        // otherwise cut this one short; the unlock effect keeps running.
        if (transcendRoutine[transLv - 1] != null) StopCoroutine(transcendRoutine[transLv - 1]);
        transcendRoutine[transLv - 1] = PlayTranscendEffect(transcendEffect[transLv - 1]);
        StartCoroutine(transcendRoutine[transLv - 1]);
    }

    /// <summary>
    /// The one-frame inactive gap makes an already visible effect go off and on again; it hides
    /// after three seconds.
    /// </summary>
    IEnumerator PlayTranscendEffect(HeroesTranscendEffect currentTranscend)
    {
        currentTranscend.SetActiveTranscendPrefab(false);
        yield return null;
        currentTranscend.SetActiveTranscendPrefab(true);

        yield return new WaitForSeconds(3.0f);
        currentTranscend.SetActiveTranscendPrefab(false);
    }

    /// <summary>
    /// Fires all four levels for each hero together, then waits five seconds before the next hero.
    /// </summary>
    IEnumerator AllHeroesTranscendPlayTest()
    {
        for(int  i = 0; i < heroesNum; i++)
        {
            for(int j = 0; j < 4; j++)
            {
                PlayToHeroTranscendEffect(i + 1 , j + 1);
            }

            yield return new WaitForSeconds(5.0f);
        }
    }
}

/*
 * Shows the single indicator object for a hero's trans level, hiding all the others first.
 */
using UnityEngine;

public class HBTransStepIndicator : MonoBehaviour 
{
    public GameObject[] transLvObjs;

    public void SetTransLv(string heroID)
    {
        int transLv = int.Parse(MonoSingleton<BasicCalculator>.Instance.GetHeroTransLv(int.Parse(heroID)));
        for(int i = 0; i < transLvObjs.Length; i++)
        {
            transLvObjs[i].SetActive(false);
        }
        // The level is the index itself: level 0 shows element 0.
        transLvObjs[transLv].SetActive(true);
    }
}

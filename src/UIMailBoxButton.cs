/*
 * Keeps the number passed to SetButton; its click, Awake and Start handlers are empty.
 */
using UnityEngine;

public class UIMailBoxButton : MonoBehaviour {

    protected int                   buttonNum;

    void OnClick()
    {

    }

    public void SetButton(int num)
    {
        buttonNum = num;
    }

    void Awake()
    {


    }

	// Use this for initialization
	void Start () 
    {
	}
}

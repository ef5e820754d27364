/*
 * On Awake, picks one font from the device's system language: Korean gets the Korean font constant
 * and every other language gets the English one.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILanguageManager : MonoSingleton<UILanguageManager> {

	private static string _selectFont;

	static Dictionary<string, int> aln;

	void Awake()
	{
		switch (Application.systemLanguage.ToString()) 
		{
			
		case "Korean": 
			_selectFont = Constant.Constant.KOREAN_FONT; 
			break;
		default: 
			_selectFont = Constant.Constant.ENGLISH_FONT; 
			break;
		}
	}

	/// <summary>
	/// Returns null until Awake has run on the instance.
	/// </summary>
	public static string GetFont()
	{
		return _selectFont;
	}
}

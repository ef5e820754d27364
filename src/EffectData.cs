/*
 * Plain record of an effect's name, count and script name.
 */
using UnityEngine;

public class EffectData
{
	public string _name;
	public int _count;
	public string _scriptName;
}

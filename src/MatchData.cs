/*
 * Builds a new two-slot array on each call, keeps it in _unitEffectList and fills only slot 0:
 * getGameData with 4 for HEROES, with 3 for other tables, and an empty string for NONE.
 */
using UnityEngine;
using Save;

public class MatchData
{       
    public string[] _unitEffectList;
    public string[] MatchEffect(DATA_TABLE table, int rowidx)
    {
        _unitEffectList = new string[2];
        switch (table)
        {
            case DATA_TABLE.HEROES:
                _unitEffectList[0] = MonoSingleton<dataScr>.Instance.getGameData(table, 4, rowidx);
                break;
            // The NONE table gets an empty name.
            case DATA_TABLE.NONE:
                _unitEffectList[0] = string.Empty;
                break;
            default:
                _unitEffectList[0] = MonoSingleton<dataScr>.Instance.getGameData(table, 3, rowidx);
                break;
        }
        return _unitEffectList;
    }
}

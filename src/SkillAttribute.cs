/*
 * Serializable data holder for one skill's settings and fields such as _curUseCount and
 * _skillEnable. It has no methods; strings start empty, _damageIncrease and _stateOverProperty
 * start at 1, and every other field starts at zero or false.
 */
using System;

[Serializable]
public class SkillAttribute
{
    public float _cool;

    public float _flowTime;

    public double _power;

    public float _useProbablity;

    public int _maxSkillUse;

    public int _damageType;

    public float _damageTerm;

    public int _destroyType;

    public int _destroyValue;

    public int _stateOverType;

    public int _stateOverTime;

    public int _statusControlType;

    public float _statusControlProperty;

    public float _statusControlTime;

    public int _rangeType;

    public float _range;

    public int _targetType;

    public int _curUseCount;

    public bool _skillEnable;

    public string _skiillID = string.Empty;

    public string _skillIcon = string.Empty;

    public string _skillEffect = string.Empty;

    public float _damageIncrease = 1f;

    public float _stateOverProperty = 1f;
}

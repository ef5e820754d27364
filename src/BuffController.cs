/*
 * Applies a timed additive change to one stat of a unit and undoes it when the component goes
 * away. Init stores the unit, the type and the amount, adds the amount to the chosen field and
 * schedules the removal of this component. OnDestroy subtracts the same stored amount from the
 * same field. The stored fields are the only link between the two, so the two switches must stay
 * in step for a buff to cancel out exactly.
 */
using Constant;
using UnityEngine;

public class BuffController : MonoBehaviour {

    int _statusControlType;
    float _value;
    UnitBase _UnitBase;
    /// <summary>
    /// Call once, right after adding the component; the unit, type and value stored here are what
    /// OnDestroy later reverses.
    /// </summary>
    public void Init(
        UnitBase unitBase,
        float time,
        int statusControlType,
        float value
        ) {
        // Only this component is destroyed, not its GameObject, after time seconds, and that
        // triggers OnDestroy and ends the buff. Unity also runs OnDestroy if the object is
        // destroyed before the timer ends, so the undo still happens.
        Destroy(this, time);

        _UnitBase = unitBase;
        _statusControlType = statusControlType;
        _value = value;

        // Types whose case only breaks change nothing here and nothing in OnDestroy. Example:
        // ATTACK_RATE with value 0.2 on a rate of 1.0 gives 1.2 while the buff lasts, then
        // OnDestroy brings it back to 1.0.
        switch (statusControlType)
        {
            case Constant.Constant.STATUS_CONTROL_TYPE.NONE:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.DEFENSE_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.DEFENSE_DOWN:    //방어력 감소
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_DOWN: 
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.HP_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.HP_DOWN:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.CONTROLL_STOP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_RATE:
                _UnitBase._attribute._attackRate += _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_TERM:
                _UnitBase._attribute._attackTerm += _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.DEFENSE_RATE:
                _UnitBase._attribute._defenseRate += _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.SKILL_POINT_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.SKILL_COOL_DOWN:
                _UnitBase._skillAttribute._cool += _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.SKILL_ENERGY_UP:
                _UnitBase._skillAttribute._cool += _value;
                break;
        }
    }

    /// <summary>
    /// Reads the values Init stored, so the subtraction matches the earlier addition as long as
    /// _value is not changed in between.
    /// </summary>
    private void OnDestroy()
    {
        switch (_statusControlType)
        {
            case Constant.Constant.STATUS_CONTROL_TYPE.NONE:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.DEFENSE_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.DEFENSE_DOWN:    //방어력 감소
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_DOWN:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.HP_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.HP_DOWN:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.CONTROLL_STOP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_RATE:
                _UnitBase._attribute._attackRate -= _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_TERM:
                _UnitBase._attribute._attackTerm -= _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.DEFENSE_RATE:
                _UnitBase._attribute._defenseRate -= _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.SKILL_POINT_UP:
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.SKILL_COOL_DOWN:
                _UnitBase._skillAttribute._cool -= _value;
                break;
            case Constant.Constant.STATUS_CONTROL_TYPE.SKILL_ENERGY_UP:
                _UnitBase._skillAttribute._cool -= _value;
                break;
        }
    }
}

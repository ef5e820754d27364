/*
 * Damages or heals one unit at a fixed interval for a limited time, then removes itself.
 */
using Constant;
using UnityEngine;

public class DotDamage : MonoBehaviour
{

    UnitBase _unit;
    float _term;
    double _damage;
    float _flowTime;
    bool _isDamageorHeal;
    public void Init(
        UnitBase target,
        float time,
        float term,
        double damage,
        bool isDamageorHeal
        )
    {
        _unit = target;
        _term = term;
        _damage = damage;
        _isDamageorHeal = isDamageorHeal;
        // After time seconds this component is destroyed and the ticks stop.
        Destroy(this, time);
    }

    void Update()
    {
        if (_unit != null)
        {
            _flowTime += Time.deltaTime;
            // The timer restarts at zero and drops any excess time. With a term of 1 and frames of
            // 0.3 s, a tick lands on every fourth frame (0.3, 0.6, 0.9, 1.2), about every 1.2 s.
            if (_flowTime > _term)
            {
                _flowTime = 0;
                // True deals skill damage with no attacker effect attached; false heals by the
                // same amount.
                if (_isDamageorHeal)
                {
                    _unit.SetDamage(
                        _damage,
                        null,
                        transform.position,
                        Constant.ATTACK_DAMAGE_TYPE.SKILL,
                        0,
                        1,
                        2,
                        false,
                        false,
                        DAMAGE_ENUM.P1,
                        false);
                }
                else
                {
                    _unit.SetHeal(_damage);
                }
            }
        }
        
    }
}

/*
 * Applies repeated area damage around a pooled effect. Init records the owner's side, radius and
 * tick interval and starts DotDamage, which calls EnemyScan once per interval until the time
 * limit. Disabling the object stops the ticking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DurationDamage : PlayOneEffect
{
    public List<GameObject> _attackUnit = new List<GameObject>();
    private SphereCollider _thisCollider;
    private UnitBase _unitBase;
    private bool _isPlayer;
    private float _radius;
    private bool _isAction;
    private float _delayAttackTime;
    protected override void Start()
    {
        base.Start();

    }
    protected override void OnEnable()
    {
        base.OnEnable();

    }
    /// <summary>
    /// The owner's side picks this object's check layer and, in EnemyScan, which layer gets hit.
    /// </summary>
    public void Init(float radius, float delayAttackTime, float limitTime, UnitBase unit)
    {
        _isAction = true;
        if (unit._attribute._isPlayer == true)
        {
            _isPlayer = true;
            gameObject.layer = LayerMask.NameToLayer("EnemyCheck");
        }
        else
        {
            _isPlayer = false;
            gameObject.layer = LayerMask.NameToLayer("PlayerCheck");
        }
        _delayAttackTime = 0f;
        _radius = radius;
        _delayAttackTime = delayAttackTime;
        _unitBase = unit;
        StartCoroutine(DotDamage(limitTime));
    }
   
    /// <summary>
    /// Ticks come about every _delayAttackTime seconds after a one-frame wait. With limitTime 3 and
    /// interval 1, elapsed goes 1, 2, 3 and three scans run, at about 0, 1 and 2 seconds. With an
    /// interval of 0, elapsedTime never grows and a scan runs each frame until the coroutine is
    /// stopped.
    /// </summary>
    IEnumerator DotDamage(float limitTime)
    {
        float elapsedTime = 0f;
        yield return new WaitForSeconds(0f);
        while (elapsedTime < limitTime)
        {
            elapsedTime += _delayAttackTime;
            EnemyScan();
            yield return new WaitForSeconds(_delayAttackTime);
        }
    }

    /// <summary>
    /// Pool return deactivates the object, so this ends DotDamage once Init has run.
    /// </summary>
    void OnDisable()
    {
        if (_isAction == true)
        {
            StopAllCoroutines();
        }
        else
        {
            _isAction = false;
        }
    }

    /// <summary>
    /// Skill values are read from the owner at each tick, so changes made between ticks take
    /// effect.
    /// </summary>
    void EnemyScan()
    {
        if (_isPlayer == true)
        {
            Collider[] colArray = Physics.OverlapSphere(transform.position, _radius, 1 << LayerMask.NameToLayer("Enemy"));       
            for (int i = 0; i < colArray.Length; i++)
            {
                // Damage is the skill power (SKILL_POWER times the owner's attack), applied to
                // every collider found, which must have a UnitBase.
                colArray[i].GetComponent<UnitBase>().SetDamage(_unitBase._skillAttribute._power, _unitBase._skill1_EffectAttribute, transform.position, Constant.ATTACK_DAMAGE_TYPE.ONCE, _unitBase._skillAttribute._stateOverType, _unitBase._skillAttribute._stateOverProperty, _unitBase._skillAttribute._stateOverTime, false, false, DAMAGE_ENUM.P1, false);
            }
        }
        else
        {
            // Enemy-owned effects hit the Player layer with the same skill values.
            Collider[] colArray = Physics.OverlapSphere(transform.position, _radius, 1 << LayerMask.NameToLayer("Player"));
            for (int i = 0; i < colArray.Length; i++)
            {
                colArray[i].GetComponent<UnitBase>().SetDamage(_unitBase._skillAttribute._power, _unitBase._skill1_EffectAttribute, transform.position, Constant.ATTACK_DAMAGE_TYPE.ONCE, _unitBase._skillAttribute._stateOverType, _unitBase._skillAttribute._stateOverProperty, _unitBase._skillAttribute._stateOverTime, false, false, DAMAGE_ENUM.P1, false);
            }
        }
    }
}

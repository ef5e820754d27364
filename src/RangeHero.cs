/*
 * Gives an ArcherController-based hero a skill that uses the same cooldown, cast and targeting
 * scheme as NormalHero, plus ranged firing modes. SkillEnableUpdate lets non-player units cast
 * while idle or moving. UseSkillUpdate passes the configured damage type to SkillFiring, which
 * waits out the effect timings before calling SkillStart once. SkillStart takes its targets from
 * SetSkillTarget, where range types 6 to 8 launch firing effects through StraitShot or RadialShot
 * instead. SetTarget runs on every cast: it fills in the nearest enemy when there is no attack
 * target and records the point the caster turns to.
 */
using UnityEngine;
using System.Collections.Generic;
using AnimationOrTween;
using Pathfinding;

public class RangeHero : ArcherController
{
    /// <summary>
    /// Point the caster turns to after the skill fires; SetTarget writes it.
    /// </summary>
    Vector3 _skillTargetPos;
    /// <summary>
    /// True when the last SetTarget call ended with an attack target.
    /// </summary>
    bool isTarget = false;
    /// <summary>
    /// Centre of the last range type 5 sphere that was not placed on the attack target itself.
    /// </summary>
    Vector3 position;
    /// <summary>
    /// Aim point for the skill's firing effects, taken from the target's _damagePosition.
    /// </summary>
    Vector3 _attackTargetPosition;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }
    /// <summary>
    /// _flowTime grows by each fixed step until it passes _cool; the ready skill then waits for a
    /// trigger.
    /// </summary>
    protected override void SkillEnableUpdate()
    {
        if (_skillAttribute != null)
        {
            if (!_skillAttribute._skillEnable)
            {
                _skillAttribute._flowTime += Time.fixedDeltaTime;
                if (_skillAttribute._flowTime > _skillAttribute._cool)
                {
                    _skillAttribute._skillEnable = true;
                }
            }
            else
            {
                if (!_attribute._isPlayer)
                {
                    // Non-player units can also cast while moving, so they do not have to stop
                    // before casting.
                    if (_state.Equals(UNIT_STATE.IDLE) || _state.Equals(UNIT_STATE.ATTACK_IDLE) ||
                        _state.Equals(UNIT_STATE.ATTACK_MOVE) || _state.Equals(UNIT_STATE.MOVE) || _state.Equals(UNIT_STATE.PATH_MOVE))
                    {
                        _skillAttribute._flowTime = 0;
                        if (!_attribute._isPlayer)
                        {
                            UseSkill();
                        }                        
                    }
                }
                else
                {
                    // The click flag is cleared before the cast, so one click casts once; the
                    // timer resets when the animation ends.
                    if (_skillButtonClick)
                    {
                        _skillButtonClick = false;
                        UseSkill();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Holds the unit still for the whole skill state.
    /// </summary>
    protected override void UseSkillUpdate()
    {
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector3.zero;
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // Once the skill clip on layer 0 has played through, the skill is disabled, its
            // cooldown restarts at zero and the unit returns to attack idle.
            if (_aniStateInfo.normalizedTime >= 1f && _aniStateInfo.shortNameHash.Equals(Constant.Constant.skillCode))
            {
                _skillAttribute._skillEnable = false;
                _skillAttribute._flowTime = 0;
                _anm.SetBool(Constant.Constant.skillCode, false);
                _state = UNIT_STATE.NONE;
                SetAttackIdle();
            }
            else
            {
                if (_skillEvent.Equals(false))
                {
                    _attackEffectTime += Time.fixedDeltaTime;
                    // The configured _damageType chooses the timing: 0 fires after the full delay,
                    // 1 starts a duration effect, and any other value fires nothing.
                    SkillFiring(_skillAttribute._damageType, _attackEffectTime);
                }
            }
        }
    }
    /// <summary>
    /// Applies the skill to every non-null target. Without status control, only damage type 0 deals
    /// damage here, through SetDamage with the state-over values; other damage types add nothing to
    /// the targets. A nonzero status control type adds a BuffController to each target instead.
    /// </summary>
    public virtual void SkillStart()
    {
        List<UnitBase> damageTarget = SetSkillTarget();
        if (damageTarget != null)
        {
            for (int i = 0; i < damageTarget.Count; i++)
            {
                if (damageTarget[i] != null)
                {
                    if (_skillAttribute._statusControlType == 0)
                    {
                        if (_skillAttribute._damageType.Equals(0))
                        {                            
                            damageTarget[i].SetDamage(_skillAttribute._power
                                , _skill1_EffectAttribute
                                ,transform.position, Constant.ATTACK_DAMAGE_TYPE.NONE
                                , _skillAttribute._stateOverType
                                , _skillAttribute._stateOverProperty
                                , _skillAttribute._stateOverTime);
                        }
                    }
                    else
                    {
                        damageTarget[i].gameObject.AddComponent<BuffController>().Init(damageTarget[i],
                            _skillAttribute._statusControlTime, _skillAttribute._statusControlType,
                            _skillAttribute._statusControlProperty);
                    }
                }               
            }
        }
    }
    /// <summary>
    /// Chooses targets as NormalHero does for target types 0 to 2 and range types 0 to 5. Range
    /// types 6 to 9 launch effects instead of returning units, so the list stays null for them.
    /// </summary>
    public virtual List<UnitBase> SetSkillTarget()
    {        
        List<UnitBase> damageTarget = null;
        bool isTargetPlayer = false;
        switch (_skillAttribute._targetType)
        {
            case 2:
                damageTarget = new List<UnitBase>();
                damageTarget.Add(this);
                break;
            case 1:
                isTargetPlayer = _attribute._isPlayer;
                break;
            case 0:
                isTargetPlayer = !_attribute._isPlayer;
                break;
            default:
                Debug.Log("no targeType");
                break;
        }
        if (_skillAttribute._targetType != 2)
        {
            switch (_skillAttribute._rangeType)
            {
                case 0: //target                    
                    if (_attackTarget != null)
                    {
                        if (damageTarget == null)
                        {
                            damageTarget = new List<UnitBase>();
                        }
                        damageTarget.Add(_attackTarget);
                    }
                    break;
                case 1:
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 0, _skillAttribute._range);
                    break;
                case 2:
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 30, _skillAttribute._range);
                    break;
                case 3:
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 60, _skillAttribute._range);
                    break;
                case 4: //round360
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 360, _skillAttribute._range);
                    break;
                case 5: // select target
                    if (_attackTarget != null)
                    {
                        if (_skillAttribute._targetType.Equals(0))
                        {
                            if (_attackTarget._attribute._isPlayer != _attribute._isPlayer)
                            {
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _skillAttribute._range);
                            }
                            else
                            {
                                // A target on the wrong side is replaced by the nearest enemy
                                // position, which is also stored in position.
                                Vector3 nearPos = _troop.GetNearestEnemyPosition();
                                position = nearPos;
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, nearPos, _myTransform.forward, 360, _skillAttribute._range);
                            }
                        }
                        else if (_skillAttribute._targetType.Equals(1))
                        {
                            if (_attackTarget._attribute._isPlayer == _attribute._isPlayer)
                            {
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _skillAttribute._range);
                            }
                            else
                            {
                                Vector3 playerPos = _troop.GetNearestPlayerPosition(_myTransform.position);
                                position = playerPos;
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, playerPos, _myTransform.forward, 360, _skillAttribute._range);
                            }
                        }
                    }
                    else if (_skillAttribute._targetType.Equals(0))
                    {
                        position = _troop.GetNearestEnemyPosition(_myTransform.position).position;
                        damageTarget = GetRoundTargetDamage(!_attribute._isPlayer, position, _myTransform.forward, 360, _skillAttribute._range);
                    }
                    else if (_skillAttribute._targetType.Equals(1))
                    {
                        // With no attack target, the sphere is centred on the nearest unit of the
                        // aimed side and searches that side's layer directly.
                        position = _troop.GetNearestPlayerPosition(_myTransform.position);
                        damageTarget = GetRoundTargetDamage(_attribute._isPlayer, position, _myTransform.forward, 360, _skillAttribute._range);
                    }
                    break;

                // SetTarget runs first, so the shots use a fresh target and _attackTargetPosition.
                case 6: // straight                    
                    SetTarget();                    
                    StraitShot();
                    break;
                case 7: // Radial                    
                    SetTarget();
                    // Radial fires 3 shots 45 degrees apart; concentrated fires 7 shots about 5.8
                    // degrees apart.
                    RadialShot(30f, 3);
                    break;
                case 8: //concentrated                    
                    SetTarget();
                    RadialShot(5f, 7);
                    break;
                case 9: //curve
                    SetTarget();
                    CurveShot();
                    break;
            }

        }
        // Runs for every cast, including self casts, so _skillTargetPos is current when
        // SkillFiring turns the caster; it can also set _attackTarget to the nearest enemy.
        SetTarget();

        return damageTarget;
    }

    /// <summary>
    /// Same search as NormalHero: a ray, cone or sphere on the Player or Enemy layer depending on
    /// the angle. The cone accepts targets within half the angle plus 5 degrees, and entries are
    /// null when a collider has no UnitBase.
    /// </summary>
    public virtual List<UnitBase> GetRoundTargetDamage(bool isPlayer, Vector3 position, Vector3 direction, float angle, float radius)
    {
        List<UnitBase> damageTarget = new List<UnitBase>();        
        if (angle <= 0.01f) //range = 0 angle = 0 target one
        {
            RaycastHit[] roundRayHits = Physics.RaycastAll(position
                , direction, radius
                , 1 << (isPlayer ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));

            for (int i = 0; i < roundRayHits.Length; i++)
            {
                damageTarget.Add(roundRayHits[i].collider.GetComponent<UnitBase>());
            }            
        }
        else if (angle >= 359) //range > 0 angle = 360 range target 360
        {
            Collider[] roundHits = Physics.OverlapSphere(position,
                radius, 1 << (isPlayer ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));
            for (int i = 0; i < roundHits.Length; i++)
            {
                damageTarget.Add(roundHits[i].GetComponent<UnitBase>());
            }
        }
        else//range > 0 angle < 360 range traget angle target
        {
            Collider[] roundHits = Physics.OverlapSphere(position,
                radius, 1 << (isPlayer ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));
            for (int i = 0; i < roundHits.Length; i++)
            {
                Vector3 targetDirection = roundHits[i].transform.position - position;
                if (Vector3.Angle(targetDirection, direction) < (angle * 0.5f) + 5f)
                {
                    damageTarget.Add(roundHits[i].GetComponent<UnitBase>());                    
                }
            }
        }
        return damageTarget;
    }
    /// <summary>
    /// Spreads fireCount shots evenly around the caster's yaw. The span is theta * fireCount,
    /// divided into fireCount - 1 gaps. With theta 30 and 3 shots the span is 90 and the offsets
    /// are +45, 0 and -45 degrees; with theta 5 and 7 shots the span is 35, the step is about 5.83
    /// and the offsets run from +17.5 to -17.5.
    /// </summary>
    void RadialShot(float theta, int fireCount)
    {
        float totalFiringAngle = theta * fireCount;
        float[] dTheta = new float[fireCount];
        float firentStartAngle = totalFiringAngle / 2f;
        float angleDiff = totalFiringAngle / (fireCount - 1);
        float hitPosY = 0f;
        Vector3[] eulerAngles = new Vector3[fireCount];

        // Without a target, hitPosY stays 0 and _attackTargetPosition keeps its previous
        // value.
        if (_attackTarget != null)
        {
            hitPosY= _attackTarget.GetComponent<UnitBase>().SearchEffectPos(_skill1_EffectAttribute._finishEffectPosition).position.y;
            _attackTargetPosition = _attackTarget._damagePosition.position;
        }
        for (int i = 0; i < dTheta.Length; i++)
        {
            dTheta[i] = firentStartAngle - (i * angleDiff);
            // Only the yaw changes from shot to shot; pitch and roll follow the caster.
            eulerAngles[i] = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + dTheta[i], transform.eulerAngles.z);
            // Every shot starts at the same firing point and carries the same target, aim point
            // and hit height; only the rotation differs.
            _effectManager.PlayEffect(_skill1_EffectAttribute._firingEffectPrefab,
                SearchEffectPos(_skill1_EffectAttribute._firingEffectPosition).position,
                _attackTarget, _attackTargetPosition, _attribute, _skill1_EffectAttribute, hitPosY, eulerAngles[i],
                _skillAttribute, gameObject
                , _skill1_EffectAttribute._firingAudioClip);
        }
    }

    /// <summary>
    /// Fires one shot with the caster's current rotation, using the same target, aim point and hit
    /// height rules as RadialShot.
    /// </summary>
    void StraitShot()
    {
        float hitPosY = 0f;
        if (_attackTarget != null)
        {
            hitPosY = _attackTarget.GetComponent<UnitBase>().SearchEffectPos(_skill1_EffectAttribute._finishEffectPosition).position.y;
            _attackTargetPosition = _attackTarget._damagePosition.position;
        }

        Vector3 eulerAngles;
        eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
        _effectManager.PlayEffect(_skill1_EffectAttribute._firingEffectPrefab,
            SearchEffectPos(_skill1_EffectAttribute._firingEffectPosition).position,
            _attackTarget, _attackTargetPosition, _attribute, _skill1_EffectAttribute, hitPosY, eulerAngles, _skillAttribute, gameObject
            , _skill1_EffectAttribute._firingAudioClip);
    }

    void CurveShot()
    {
    }

    /// <summary>
    /// Called on each fixed step until it fires. Both timed cases call SkillStart first, which
    /// refreshes the targets and _skillTargetPos, and then turn the caster toward the target or
    /// that point.
    /// </summary>
    private void SkillFiring(int damageType, float time)
    {
        switch (damageType)
        {
            case 0: //instant
                // Instant timing adds three effect delays: 0.3 + 0.2 + 0.1 fires 0.6 s into the
                // skill state.
                float degreeTime = _skill1_EffectAttribute._readyFiringTime + _skill1_EffectAttribute._firingEffectSpeed + _skill1_EffectAttribute._finishDelayStart;
                if (time > degreeTime && _aniStateInfo.shortNameHash.Equals(Constant.Constant.skillCode))
                {                    
                    SkillStart();
                    _attackEffectTime = 0;
                    _skillEvent = true;
                    if (_attackTarget != null)
                    {
                        _myTransform.forward = _attackTarget.transform.position - _myTransform.position;
                    }
                    else
                    {
                        _myTransform.forward = _skillTargetPos - _myTransform.position;
                    }
                    // The finish effect is played on the target unless _firingEffectEquipType is
                    // "FIRING".
                    if (!_skill1_EffectAttribute._firingEffectEquipType.Equals("FIRING"))
                    {
                        _effectManager.PlayEffect(_skill1_EffectAttribute._finishEffectPrefab, _attackTarget
                            , _skill1_EffectAttribute._finishEffectEnd, this, _skill1_EffectAttribute._finishAudioClip);
                    }
                }
                break;
            case 1: //over time   
                // Over-time timing waits only for _readyFiringTime plus _finishDelayStart, then
                // starts a duration effect on the target and passes _firingEffectSpeed to it.
                if (time > (_skill1_EffectAttribute._readyFiringTime +
                _skill1_EffectAttribute._finishDelayStart)
                && _aniStateInfo.shortNameHash.Equals(Constant.Constant.skillCode))
                {
                    SkillStart();
                    _attackEffectTime = 0;
                    // Setting _skillEvent here stops further calls for this cast.
                    _skillEvent = true;
                    if (_attackTarget != null)
                    {
                        _myTransform.forward = _attackTarget.transform.position - _myTransform.position;
                    }
                    else
                    {
                        _myTransform.forward = _skillTargetPos - _myTransform.position;
                    }
                    _effectManager.DurationEffect(_skill1_EffectAttribute._firingEffectPrefab, _attackTarget, _skill1_EffectAttribute._firingEffectSpeed,
                        this, _skill1_EffectAttribute._firingAudioClip);
                }
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// Keeps an existing attack target; otherwise takes the nearest enemy from _troop, and
    /// _skillTargetPos is set to the nearest enemy position even when no unit is returned.
    /// </summary>
    void SetTarget()
    {
        if (_attackTarget != null)
        {
            isTarget = true;
            _skillTargetPos = _attackTarget.transform.position;
        }
        else
        {
            _skillTargetPos = _troop.GetNearestEnemyPosition(_myTransform.position).position;
            _attackTarget = _troop.GetNearestEnemyTarget();
            isTarget = true;
            if (_attackTarget == null)
            {
                isTarget = false;
                _skillTargetPos = _troop.GetNearestEnemyPosition(_myTransform.position).position;
            }
        }
        // Any target, whether kept or new, refreshes the aim point from its _damagePosition.
        if (_attackTarget != null)
        {
            _attackTargetPosition = _attackTarget._damagePosition.position;
        }
    }
}

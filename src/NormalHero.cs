/*
 * Runs a hero's skill on top of UnitBase's fixed-step loop. SkillEnableUpdate counts the cooldown
 * and, once the skill is ready, casts it automatically for non-player units or on the skill button
 * for player units. UseSkillUpdate then holds the unit still while the skill animation plays.
 * SkillFiring waits for the effect timings to pass and then calls SkillStart once; SkillStart
 * gathers targets through SetSkillTarget and GetRoundTargetDamage and applies damage, damage over
 * time or a buff to each one. The _skillEvent flag keeps a cast from hitting twice.
 */
using UnityEngine;
using System.Collections.Generic;
using AnimationOrTween;
using Pathfinding;

public class NormalHero : UnitBase
{   
    /// <summary>
    /// Set by SetSkillTarget to the attack target's position, or to position when there is no
    /// attack target.
    /// </summary>
    Vector3 _skillTargetPos;
    /// <summary>
    /// Centre of the last range type 5 area chosen without an attack target; it can still hold the
    /// value from an earlier cast.
    /// </summary>
    Vector3 position;
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }
    /// <summary>
    /// Runs every fixed step. While the skill is disabled it adds the step to _flowTime until _cool
    /// is passed; after that the ready skill waits for a trigger.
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
                // Non-player units cast on their own, but only while idle or attack-idle, so a
                // cast never cuts into a move or an attack. Their timer is reset here; player
                // casts reset it when the animation ends.
                if (!_attribute._isPlayer)
                {
                    if (_state.Equals(UNIT_STATE.IDLE) || _state.Equals(UNIT_STATE.ATTACK_IDLE))
                    {
                        _skillAttribute._flowTime = 0;
                        UseSkill();
                    }
                }
                else
                {
                    // The button flag is cleared before casting, so one click gives one cast.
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
    /// Runs every fixed step while the skill state lasts, and keeps the unit in place by making its
    /// rigidbody kinematic with zero velocity.
    /// </summary>
    protected override void UseSkillUpdate()
    {
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector3.zero;
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // The cast ends once the skill clip on layer 0 has played through (normalizedTime 1 or
            // more); the cooldown then restarts from zero and the unit falls back to attack idle.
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
                if (!_skillEvent)
                {
                    _attackEffectTime += Time.fixedDeltaTime;
                    // SkillStart itself picks the hit, damage over time or buff, so every cast
                    // takes the instant timing.
                    SkillFiring(0, _attackEffectTime);
                }
            }
        }
    }
    /// <summary>
    /// Applies the skill to each non-null target from SetSkillTarget. With status control type 0,
    /// damage type 0 hits once through SetDamage; any other damage type adds a new DotDamage
    /// component. A nonzero status control type adds a BuffController instead.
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
                        if (_skillAttribute._damageType == 0)
                        {
                            damageTarget[i].SetDamage(_skillAttribute._power
                                , _skill1_EffectAttribute
                                , transform.position, Constant.ATTACK_DAMAGE_TYPE.NONE
                                , _skillAttribute._stateOverType
                                , _skillAttribute._stateOverProperty
                                , _skillAttribute._stateOverTime);
                        }
                        else
                        {
                            damageTarget[i].gameObject.AddComponent<DotDamage>().Init(damageTarget[i],
                                _skillAttribute._destroyValue, _skillAttribute._damageTerm, _skillAttribute._power, true);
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
    /// Target type 2 is the caster alone. Type 1 searches the caster's own side and type 0 the
    /// other side; for example, a player hero with type 0 searches the Enemy layer. Range types 6
    /// to 9, and type 0 with no attack target, leave the list null.
    /// </summary>
    List<UnitBase> SetSkillTarget()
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
                // Range type 0 hits only the current attack target.
                case 0:                    
                    if (_attackTarget != null)
                    {
                        if (damageTarget == null)
                        {
                            damageTarget = new List<UnitBase>();
                        }
                        damageTarget.Add(_attackTarget);
                    }
                    break;
                // Range types 1 to 4 search around the caster along its facing: angle 0 is a ray,
                // 30 and 60 are cones and 360 is a sphere, with _range as the length or radius.
                case 1:
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 0, _skillAttribute._range);
                    break;
                case 2:
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 30, _skillAttribute._range);
                    break;
                case 3:
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 60, _skillAttribute._range);
                    break;
                case 4:
                    damageTarget = GetRoundTargetDamage(isTargetPlayer, _myTransform.position, _myTransform.forward, 360, _skillAttribute._range);
                    break;
                case 5:
                    // Range type 5 centres a sphere on the attack target when that target belongs
                    // to the side the skill aims at; otherwise it centres it on the nearest unit
                    // of that side, taken from _troop.
                    if (_attackTarget != null)
                    {
                        if (_skillAttribute._targetType == 0)
                        {
                            if (_attackTarget._attribute._isPlayer != _attribute._isPlayer)
                            {
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _skillAttribute._range);
                            }
                            else
                            {
                                Vector3 nearPos = _troop.GetNearestEnemyPosition();
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, nearPos, _myTransform.forward, 360, _skillAttribute._range);
                            }
                        }
                        else if (_skillAttribute._targetType == 1)
                        {
                            if (_attackTarget._attribute._isPlayer == _attribute._isPlayer)
                            {
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _skillAttribute._range);
                            }
                            else
                            {
                                Vector3 playerPos = _troop.GetNearestPlayerPosition(_myTransform.position);
                                damageTarget = GetRoundTargetDamage(isTargetPlayer, playerPos, _myTransform.forward, 360, _skillAttribute._range);
                            }
                        }
                    }
                    else if(_skillAttribute._targetType == 0)
                    {
                        position = _troop.GetNearestEnemyPosition(_myTransform.position).position;
                        damageTarget = GetRoundTargetDamage(!_attribute._isPlayer, position, _myTransform.forward, 360, _skillAttribute._range);
                    }
                    else if (_skillAttribute._targetType == 1)
                    {
                        position = _troop.GetNearestPlayerPosition(_myTransform.position);
                        damageTarget = GetRoundTargetDamage(_attribute._isPlayer, position, _myTransform.forward, 360, _skillAttribute._range);
                    }
                    break;
                case 6:                    
                    break;
                case 7:
                    
                    break;
                case 8:                   
                    break;
                case 9:
                    
                    break;
            }
        }        
        if (_attackTarget != null)
        {
            _skillTargetPos = _attackTarget.transform.position;
        }
        else
        {
            _skillTargetPos = position;
        }
        return damageTarget;
    }

    /// <summary>
    /// Collects units on one layer, "Player" when isPlayer is true and otherwise "Enemy", in a
    /// shape chosen by angle. Entries are null when a hit collider has no UnitBase.
    /// </summary>
    public virtual List<UnitBase> GetRoundTargetDamage(bool isPlayer, Vector3 position, Vector3 direction, float angle, float radius)
    {
        List<UnitBase> damageTarget = new List<UnitBase>();
        if (angle <= 0.01f) //range = 0 angle = 0 target one
        {            
            // With an angle near 0, every collider crossed by the ray is taken, not just the first
            // one.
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
                // Vector3.Angle is unsigned, so the cone reaches half the angle on each side plus
                // 5 degrees: 30 accepts up to 20 degrees off the facing and 60 up to 35. Only each
                // collider's pivot is tested.
                if (Vector3.Angle(targetDirection, direction) < (angle * 0.5f) + 5f)
                {
                    damageTarget.Add(roundHits[i].GetComponent<UnitBase>());                    
                }
            }
        }
        return damageTarget;
    }
    void SkillFiring(int damageType, float time)
    {
        switch (damageType)
        {
            case 0: //instant
                // The hit waits for the sum of four effect timings: with 0.2, 0.3, 0.1 and 0.1 it
                // lands 0.7 s into the skill, about 35 steps at a 0.02 s fixed step.
                float degreeTime = _skill1_EffectAttribute._readyFiringTime +
                    _skill1_EffectAttribute._firingEffectSpeed +
                    _skill1_EffectAttribute._firingEffectStart+
                    _skill1_EffectAttribute._finishDelayStart;

                // Requiring the skill state hash keeps the hit from landing while another animator
                // state is still current.
                if (time > degreeTime && _aniStateInfo.shortNameHash.Equals(Constant.Constant.skillCode))
                {                    
                    SkillStart();
                    _attackEffectTime = 0;
                    // Once _skillEvent is set, UseSkillUpdate stops calling here, so SkillStart
                    // runs only once per cast.
                    _skillEvent = true;
                    _effectManager.InObjAttackEffect(_skill1_EffectAttribute._finishEffectPrefab, _myTransform,
                        _skill1_EffectAttribute._finishEffectEnd, this, _skill1_EffectAttribute._finishAudioClip);
                }
                break;
            case 1: //over time   
                break;
            case 2:
                break;
        }
    }
}

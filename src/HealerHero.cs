/*
 * Drives a healer unit's skill cycle on the fixed timestep. A cooldown builds up until the skill
 * is enabled. Then, in an idle or moving state, AI units use the skill at once, while player units
 * wait for a button click. During the skill animation, UseSkillUpdate freezes the rigidbody and
 * advances an effect timer, and SkillFiring fires once that timer passes the configured delays by
 * calling SkillStart and playing the effect. SkillStart gets its targets from SetSkillTarget,
 * which chooses a side and a shape and queries physics through GetRoundTargetDamage; _skillEvent,
 * _attackEffectTime and _skillTargetPos carry state between these steps.
 */
using UnityEngine;
using Constant;
using System.Collections.Generic;
public class HealerHero : HealerController
{
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }
    protected override void SkillEnableUpdate()
    {
        if (_skillAttribute != null)
        {
            if (!_skillAttribute._skillEnable)
            {
                // The cooldown counts in fixed steps: with fixedDeltaTime 0.02 and _cool 3, the
                // skill enables after roughly 150 steps, once _flowTime is strictly greater than
                // _cool.
                _skillAttribute._flowTime += Time.fixedDeltaTime;
                if (_skillAttribute._flowTime > _skillAttribute._cool)
                {
                    _skillAttribute._skillEnable = true;
                }
            }
            else
            {
                // Only these five states may start the skill; in any other state _skillEnable
                // stays true and the check repeats on the next step.
                if (_state == UNIT_STATE.IDLE
                 || _state == UNIT_STATE.ATTACK_IDLE
                 || _state == UNIT_STATE.ATTACK_MOVE
                 || _state == UNIT_STATE.MOVE
                 || _state == UNIT_STATE.PATH_MOVE)
                {
                    _skillAttribute._flowTime = 0;
                    if (!_attribute._isPlayer)
                    {
                        UseSkill();
                    }
                    else
                    {
                        // The click flag is cleared before UseSkill, so one click triggers at most
                        // one use.
                        if (_skillButtonClick)
                        {
                            _skillButtonClick = false;
                            UseSkill();
                        }
                    }
                }
            }
        }
    }
    protected override void UseSkillUpdate()
    {
        // A kinematic body with zero velocity keeps physics from moving the unit while the skill
        // animation plays.
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector3.zero;
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // Ends the skill only when the animation on layer 0 has played through once and the
            // current clip is the skill clip itself, so another clip reaching its end does not
            // stop the skill.
            if (_aniStateInfo.normalizedTime >= 1.0f
             && _aniStateInfo.shortNameHash == Constant.Constant.skillCode)
            {
                // Disabling the skill and zeroing _flowTime restarts the cooldown from the end of
                // the animation rather than from its start.
                _skillAttribute._skillEnable = false;
                _skillAttribute._flowTime = 0.0f;
                _anm.SetBool(Constant.Constant.skillCode, false);
                _state = UNIT_STATE.NONE;
                SetAttackIdle();
            }
            else
            {
                // _skillEvent marks that the effect already fired during this animation; until
                // then the effect timer advances each step and SkillFiring checks it against the
                // delays.
                if (!_skillEvent)
                {
                    _attackEffectTime += Time.fixedDeltaTime;
                    SkillFiring(_skillAttribute._damageType, _attackEffectTime);
                }
            }
        }
    }
    /// <summary>
    /// Applies the skill to each non-null target: a nonzero status control type takes precedence
    /// and adds a BuffController, damage types 0 and 1 heal by the caster's attack power, and any
    /// other damage type adds a DotDamage component. A null list applies nothing.
    /// </summary>
    public virtual void SkillStart()
    {
        List<UnitBase> targets = SetSkillTarget();
        if (targets != null)
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                if (targets[i] != null)
                {
                    if (_skillAttribute._statusControlType != 0)
                    {
                        // AddComponent creates a new component on every cast, so repeated casts
                        // put separate BuffController instances on the same object.
                        targets[i].gameObject.AddComponent<BuffController>().Init(targets[i], _skillAttribute._statusControlTime, _skillAttribute._statusControlType, _skillAttribute._statusControlProperty);
                    }
                    else
                    {
                        if (_skillAttribute._damageType == 1 || _skillAttribute._damageType == 0)
                        {
                            targets[i].SetHeal(_attribute.GetAttackPower(),_skill1_EffectAttribute);
                        }
                        else{
                            targets[i].gameObject.AddComponent<DotDamage>().Init(targets[i], _skillAttribute._destroyValue, _skillAttribute._damageTerm, _skillAttribute._power, false);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Point the skill effect is aimed at and played at; it is assigned at the end of every
    /// SetSkillTarget call.
    /// </summary>
    private Vector3 _skillTargetPos;
    private List<UnitBase> SetSkillTarget()
    {
        List<UnitBase> targets = null;
        bool isPlayer = false;
        // Target type 2 selects only the caster, type 1 the caster's own side and type 0 the
        // opposite side; isPlayer picks the layer queried. For example, an enemy healer with
        // target type 0 queries the Player layer.
        switch (_skillAttribute._targetType)
        {
            case 2:
                targets = new List<UnitBase>();
                targets.Add(this);
                break;
            case 1:
                isPlayer = _attribute._isPlayer;
                break;
            case 0:
                isPlayer = !_attribute._isPlayer;
                break;
            default:
                Debug.Log("no targeType");
                break;
        }
        if (_skillAttribute._targetType != 2)
        {
            // Range type 0 uses only the current attack target, 1 to 4 query a line, cones or a
            // circle around the caster, 5 centres a circle on a chosen point, and 6 to 9 add
            // nothing.
            switch (_skillAttribute._rangeType)
            {
                case 0:
                    if (_attackTarget != null)
                    {
                        if (targets == null) targets = new List<UnitBase>();
                        targets.Add(_attackTarget);
                    }
                    break;
                case 1:// 전방직선
                    targets = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 0, _skillAttribute._range);
                    break;
                case 2:// 전방 30도
                    targets = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 30, _skillAttribute._range);
                    break;
                case 3:// 전방 60도
                    targets = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 60, _skillAttribute._range);
                    break;
                case 4:// 원
                    targets = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 360, _skillAttribute._range);
                    break;
                case 5:// 지정한 위치에서 원
                    // When the attack target is on the wanted side, the circle centres on it;
                    // otherwise the centre moves to a nearest position from _troop and is kept in
                    // the position field for aiming.
                    if (_attackTarget != null)
                    {
                        if (_skillAttribute._targetType == 0)
                        {
                            if ( _attackTarget._attribute._isPlayer != _attribute._isPlayer)
                            {
                                targets = GetRoundTargetDamage(isPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _skillAttribute._range);
                            }
                            else
                            {
                                Vector3 targetPosition = _troop.GetNearestEnemyPosition();
                                this.position = targetPosition;
                                targets = GetRoundTargetDamage(isPlayer, targetPosition, _myTransform.forward, 360, _skillAttribute._range);
                            }
                        }
                        else if (_skillAttribute._targetType == 1)
                        {
                            if (_attackTarget._attribute._isPlayer == _attribute._isPlayer)
                            {
                                targets = GetRoundTargetDamage(isPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _skillAttribute._range);
                            }
                            else
                            {
                                Vector3 targetPosition = _troop.GetNearestPlayerPosition(_myTransform.position);
                                this.position = targetPosition;
                                targets = GetRoundTargetDamage(isPlayer, targetPosition, _myTransform.forward, 360, _skillAttribute._range);
                            }
                        }
                    }
                    else
                    {
                        if (_skillAttribute._targetType == 0)
                        {
                            position = _troop.GetNearestEnemyPosition(_myTransform.position).position;
                            targets = GetRoundTargetDamage(!_attribute._isPlayer, position, _myTransform.forward, 360, _skillAttribute._range);
                        }
                        else if (_skillAttribute._targetType == 1)
                        {
                            position = _troop.GetNearestPlayerPosition(_myTransform.position);
                            targets = GetRoundTargetDamage(_attribute._isPlayer, position, _myTransform.forward, 360, _skillAttribute._range);
                        }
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
        // The attack target's position is preferred for aiming even when the circle was centred
        // elsewhere; otherwise the stored position is used, which keeps its previous value if this
        // call did not set it.
        if (_attackTarget != null)
        {
            _skillTargetPos = _attackTarget.transform.position;
        }
        else
        {
            _skillTargetPos = position;
        }
        return targets;
    }
    /// <summary>
    /// Last chosen circle centre, kept between calls.
    /// </summary>
    private Vector3 position;
    /// <summary>
    /// Returns units of one side inside a shape: an angle near 0 gives a ray of length radius, 359
    /// or more gives a full sphere, and anything between gives a sphere filtered to a cone around
    /// direction; the mask is the single bit of the Player or Enemy layer.
    /// </summary>
    public virtual List<UnitBase> GetRoundTargetDamage(bool isPlayer, Vector3 position, Vector3 direction, float angle, float radius)
    {
        List<UnitBase> overlaps = new List<UnitBase>();

        //angle이 0이면 직선 레이저

        if (angle <= 0.01f)
        {
            RaycastHit[] hits = Physics.RaycastAll(position, direction, radius, 1 << (isPlayer ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));
            for (int i = 0; i < hits.Length; ++i)
            {
                // Entries can be null when a collider has no UnitBase; SkillStart skips null
                // entries.
                overlaps.Add(hits[i].collider.GetComponent<UnitBase>());
            }
        }
        //angle이 360도면 원
        else if (angle >= 359.0f)
        {
            Collider[] colliders = Physics.OverlapSphere(position, radius, 1 << (isPlayer ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));
            for (int i = 0; i < colliders.Length; ++i)
            {
                overlaps.Add(colliders[i].GetComponent<UnitBase>());
            }
        }
        //angle 이 360도 미만일 때는 부채꼴
        else
        {
            Collider[] colliders = Physics.OverlapSphere(position, radius, 1 << (isPlayer ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));

            for (int i = 0; i < colliders.Length; ++i)
            {
                Vector3 direct = colliders[i].transform.position - position;
                // The cone test adds 5 degrees of slack to the half angle, so with angle 30 a unit
                // passes when its collider's transform lies less than 20 degrees off direction.
                if (Vector3.Angle(direct, direction) < (angle * 0.5f) + 5.00f)
                {
                    overlaps.Add(colliders[i].GetComponent<UnitBase>());
                }
            }
        }
        return overlaps;
    }
    /// <summary>
    /// Fires at most once per animation: only after the effect timer passes the delay for the
    /// damage type, and only while the skill clip is current.
    /// </summary>
    private void SkillFiring(int damageType, float time)
    {
        switch (damageType)
        {
            case 0:
                // Type 0 also waits for the effect speed: with a ready time of 0.2, a speed of 0.5
                // and a finish delay of 0.1, it fires after more than 0.8 seconds.
                if (time > _skill1_EffectAttribute._readyFiringTime + _skill1_EffectAttribute._firingEffectSpeed + _skill1_EffectAttribute._finishDelayStart)
                {
                    if (_aniStateInfo.shortNameHash == Constant.Constant.skillCode)
                    {
                        // SkillStart runs first because SetSkillTarget sets _skillTargetPos, which
                        // the turn and the effect use; setting _skillEvent stops further firing in
                        // this animation.
                        SkillStart();
                        _attackEffectTime = 0.0f;
                        _skillEvent = true;
                        _myTransform.forward = _skillTargetPos - _myTransform.position;
                        _effectManager.PlayEffect(_skill1_EffectAttribute._firingEffectPrefab, _skillTargetPos, _skill1_EffectAttribute._firingEffectSpeed, this, _skill1_EffectAttribute._firingAudioClip);
                    }
                }
                break;
            case 1://지속
                // Type 1 leaves the effect speed out of its delay, does not turn the caster, and
                // plays a duration effect instead.
                if (time > _skill1_EffectAttribute._readyFiringTime + _skill1_EffectAttribute._finishDelayStart)
                {
                    if (_aniStateInfo.shortNameHash == Constant.Constant.skillCode)
                    {
                        SkillStart();
                        _attackEffectTime = 0.0f;
                        _skillEvent = true;
                        _effectManager.DurationEffect(_skill1_EffectAttribute._firingEffectPrefab, _skillTargetPos, _skill1_EffectAttribute._firingEffectSpeed, this, _skill1_EffectAttribute._firingAudioClip);
                    }
                }
                break;
            // Type 2 fires nothing here, so _skillEvent stays false and the timer keeps running
            // until the animation ends.
            case 2:
                break;
        }
    }
}

/*
 * Drives an enemy unit's normal attacks and skill on top of UnitBase's state handling. Each fixed
 * step AttackUpdate watches the attack animation and waits until its effect delay has passed. It
 * then either hits the current target directly, with a rolled critical, or plays an effect at the
 * target and deals area damage through SkillStart. UseSkillUpdate times the skill animation and
 * lets SkillFiring land the skill once. SkillStart gathers victims with SetSkillTarget, which
 * queries physics through GetRoundTargetDamage. _attackEvent and _skillEvent make each animation
 * deal its hit only once until they are cleared again.
 */
using Constant;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : UnitBase {

    /// <summary>
    /// Position of the attack target when skill targets were last gathered, or the fallback point
    /// below when there was no target.
    /// </summary>
    Vector3 _skillTargetPos;
    /// <summary>
    /// Fallback point used by SetSkillTarget when there is no attack target; it keeps its previous
    /// value between calls.
    /// </summary>
    Vector3 position;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    #region BATTLE_DEFEAT
    /// <summary>
    /// On defeat this only sets the attack1 animator trigger; no state or target is changed.
    /// </summary>
    public override void BattleDefeat()
    {
        _anm.SetTrigger(Constant.Constant.attack1Code);
    }
    #endregion

    #region ATTACK
    /// <summary>
    /// Runs each fixed step while attacking, and the order of checks matters. A finished attack
    /// animation is handled first, so the unit leaves the state even when the target is gone. A
    /// missing or dead target then sends it to idle. Only after both checks is the hit timed.
    /// </summary>
    protected override void AttackUpdate()
    {
        

        if (_anm != null)
        {
            #region EFFECT
            // Turning runs every step at rate 5, before any early return.
            TurnMove(5);
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // A normalizedTime of 1 or more means the current clip has played through at least
            // once.
            if (_aniStateInfo.normalizedTime >= 1)
            {
                if (_aniStateInfo.shortNameHash == Constant.Constant.attack1Code ||
                    _aniStateInfo.shortNameHash == Constant.Constant.attack2Code)
                {
                    if (_attackTarget != null)
                    {
                        SetAttackIdle();
                    }
                    else
                    {
                        SetAttackMove();
                    }
                    return;
                }
            }

            if (_attackTarget == null)
            {
                SetAttackIdle();
                return;
            }

            if (_attackTarget._attribute._hp <= 0)
            {
                SetAttackIdle();
                return;
            }

            // Once the hit has landed, _attackEvent is true and this whole block is skipped, so
            // each attack animation deals at most one hit.
            if (_attackEvent.Equals(false))
            {
                // Uses the fixed step length because this runs from the physics update.
                _attackEffectTime += Time.fixedDeltaTime;
                if (_attackTarget != null)
                {
                    if (_aniStateInfo.shortNameHash.Equals(Constant.Constant.attack1Code))
                    {
                        // The hit waits for the first normal attack's finish delay plus its
                        // ready-firing time; for example 0.3 + 0.2 means the hit lands 0.5 s into
                        // the animation.
                        if (_attackEffectTime > _nomal1_EffectAttribute._finishDelayStart + _nomal1_EffectAttribute._readyFiringTime)
                        {
                            // Only WARRIOR units act in this branch; for any other class the timer
                            // is reset and the hit is marked done without dealing damage.
                            if (_attribute._class == Constant.UNIT_KIND.WARRIOR)
                            {
                                // _isRange 0 is a direct hit on the target. Any other value plays
                                // the finish effect at the target and hits an area through
                                // SkillStart.
                                if (_attribute._isRange.Equals(0))
                                {
                                    int cricticalRand = Random.Range(0, 100);
                                    double criticalNum = 0;
                                    if (_attribute.isBoss)
                                    {
                                        // The formula table value is multiplied by 100 to get a
                                        // percent; bosses read entry 33 and other units read entry
                                        // 32.
                                        criticalNum = dataScr.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 33) * 100;
                                    }
                                    else
                                    {
                                        criticalNum = dataScr.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 32) * 100;
                                    }
                                    // Random.Range with int bounds returns 0 to 99. A table value
                                    // of 0.15 gives 15, so rolls 0 to 14 are critical, a 15%
                                    // chance.
                                    bool criticalEffect = cricticalRand < criticalNum ? true : false;
                                    _attackTarget.SetDamage(
                                        _attribute.GetEnemyAttackPower(),
                                        _nomal1_EffectAttribute,
                                        transform.position,
                                        Constant.ATTACK_DAMAGE_TYPE.NORMAL,
                                        0,
                                        1,
                                        2,
                                        false,
                                        false,
                                        DAMAGE_ENUM.ENEMY,
                                        criticalEffect
                                        );
                                }
                                else
                                {
                                    _effectManager.PlayEffect(
                                        _nomal1_EffectAttribute._finishEffectPrefab,
                                        _attackTarget.transform.position,
                                        _nomal1_EffectAttribute._finishEffectEnd,
                                        this,
                                        _nomal1_EffectAttribute._finishAudioClip
                                        );

                                    SkillStart();
                                }
                            }
                            // Resetting the timer and setting the flag here, whichever branch ran,
                            // closes the hit for this animation.
                            _attackEffectTime = 0;
                            _attackEvent = true;
                        }
                        
                    }
                    else if (_aniStateInfo.shortNameHash.Equals(Constant.Constant.attack2Code))
                    {
                        // The second normal attack uses its own timing values and hits whatever
                        // the unit's class.
                        if (_attackEffectTime > _nomal2_EffectAttribute._finishDelayStart + _nomal2_EffectAttribute._readyFiringTime)
                        {
                            if (_attribute._isRange.Equals(0))
                            {
                                int cricticalRand = Random.Range(0, 100);
                                double criticalNum = 0;
                                if (_attribute.isBoss)
                                {
                                    criticalNum = dataScr.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 33) * 100;
                                }
                                else
                                {
                                    criticalNum = dataScr.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 32) * 100;
                                }
                                bool criticalEffect = cricticalRand < criticalNum ? true : false;

                                // The direct path of the second attack plays its finish effect on
                                // this unit's own transform before applying damage.
                                _effectManager.InObjAttackEffect(
                                    _nomal2_EffectAttribute._finishEffectPrefab,
                                    _myTransform,
                                    _nomal2_EffectAttribute._finishEffectEnd,
                                    this,
                                    _nomal2_EffectAttribute._finishAudioClip
                                );
                                _attackTarget.SetDamage(
                                    _attribute.GetEnemyAttackPower(),
                                    _nomal2_EffectAttribute,
                                    transform.position,
                                    Constant.ATTACK_DAMAGE_TYPE.NORMAL,
                                    0,
                                    1,
                                    2,
                                    false,
                                    false,
                                    DAMAGE_ENUM.ENEMY,
                                    criticalEffect
                                    );
                            }
                            else
                            {
                                // The ranged path plays the first normal attack's finish effect at
                                // the target, then deals area damage.
                                _effectManager.PlayEffect(
                                    _nomal1_EffectAttribute._finishEffectPrefab,
                                    _attackTarget.transform.position,
                                    _nomal1_EffectAttribute._finishEffectEnd,
                                    this,
                                    _nomal1_EffectAttribute._finishAudioClip
                                    );

                                SkillStart();
                            }
                            _attackEffectTime = 0;
                            _attackEvent = true;
                        }
                    }
                }
            }
            #endregion
        }

    }
    #endregion

    #region SKILL_USE
    /// <summary>
    /// Runs each fixed step while the skill is active. The body is made kinematic with zero
    /// velocity so physics cannot move the unit during the cast.
    /// </summary>
    protected override void UseSkillUpdate()
    {

        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector3.zero;
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // When the skill clip has finished, _skillEnable is cleared, the skill's _flowTime
            // restarts at 0, the animator's skill flag is cleared and the unit returns to idle.
            if (_aniStateInfo.normalizedTime >= 1)
            {
                if (_aniStateInfo.shortNameHash.Equals(Constant.Constant.skillCode))
                {
                    _skillAttribute._skillEnable = false;
                    _skillAttribute._flowTime = 0;
                    _anm.SetBool(Constant.Constant.skillCode, false);
                    _state = UNIT_STATE.NONE;
                    SetAttackIdle();
                    return;
                }
            }
            // Until _skillEvent is set, the elapsed time keeps growing and SkillFiring decides
            // when the skill lands.
            if (_skillEvent.Equals(false))
            {
                _attackEffectTime += Time.fixedDeltaTime;
                SkillFiring(0, _attackEffectTime);
            }
        }
    }

    /// <summary>
    /// Deals this unit's enemy attack power to each non-null unit that SetSkillTarget returns. It
    /// uses the first normal attack's effect values and this unit's attack type.
    /// </summary>
    public virtual void SkillStart()
    {
        List<UnitBase> targets = SetSkillTarget();
        if (targets != null)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i] != null)
                {
                    targets[i].SetDamage(_attribute.GetEnemyAttackPower(), _nomal1_EffectAttribute, transform.position,
                        Constant.ATTACK_DAMAGE_TYPE.NONE, _attribute._attackType, 1, 2, false, false, DAMAGE_ENUM.P1, false);
                }
            }
        }
    }

    /// <summary>
    /// Builds the list of units a skill hits. isPlayer is the opposite of this unit's side, so the
    /// physics query looks on the opposing layer. With i set to 4 the switch takes the 360-degree
    /// case: every opposing unit within _damageRange of this unit.
    /// </summary>
    List<UnitBase> SetSkillTarget()
    {
        List<UnitBase> reList = null;
        bool isPlayer = false;
        if (_attribute._isPlayer)
        {
            isPlayer = false;
        }
        else
        {
            isPlayer = true;
        }
        int i = 4;
        switch (i)
        {
            case 0:
                if (_attackTarget != null)
                {
                    reList.Add(_attackTarget);
                }
                break;
            case 1:
                reList = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 0, _attribute._damageRange);
                break;
            case 2:
                reList = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 30, _attribute._damageRange);
                break;
            case 3:
                reList = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 60, _attribute._damageRange);
                break;
            case 4:
                reList = GetRoundTargetDamage(isPlayer, _myTransform.position, _myTransform.forward, 360, _attribute._damageRange);
                break;
            // Centers the search on the attack target when its side fits the skill's target type
            // (opposing for 0, same side for 1). Otherwise it centers on the nearest enemy or
            // player position supplied by the troop.
            case 5:

                if (_attackTarget != null)
                {
                    if (_skillAttribute._targetType.Equals(0))
                    {
                        if (_attackTarget._attribute._isPlayer != _attribute._isPlayer)
                        {
                            reList = GetRoundTargetDamage(isPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _attribute._damageRange);
                        }
                        else
                        {
                            Vector3 nearestEnemyPosition = _troop.GetNearestEnemyPosition();
                            reList = GetRoundTargetDamage(isPlayer, nearestEnemyPosition, _myTransform.forward, 360, _attribute._damageRange);
                        }
                    }
                    else if (_skillAttribute._targetType.Equals(1))
                    {
                        if (_attackTarget._attribute._isPlayer.Equals(_attribute._isPlayer))
                        {
                            reList = GetRoundTargetDamage(isPlayer, _attackTarget.transform.position, _myTransform.forward, 360, _attribute._damageRange);
                        }
                        else
                        {
                            Vector3 nearestPlayerPosition = _troop.GetNearestPlayerPosition(_myTransform.position);
                            reList = GetRoundTargetDamage(isPlayer, nearestPlayerPosition, _myTransform.forward, 360, _attribute._damageRange);
                        }
                    }
                }
                else
                {
                    // Without an attack target, the nearest position is stored in the position
                    // field so it can also be saved as the skill target point below.
                    if (_skillAttribute._targetType.Equals(0))
                    {
                        position = _troop.GetNearestEnemyPosition(_myTransform.position).position;
                        reList = GetRoundTargetDamage(!_attribute._isPlayer, position, _myTransform.forward, 360, _attribute._damageRange);
                    }
                    else if (_skillAttribute._targetType.Equals(1))
                    {
                        position = _troop.GetNearestPlayerPosition(_myTransform.position);
                        reList = GetRoundTargetDamage(_attribute._isPlayer, position, _myTransform.forward, 360, _attribute._damageRange);
                    }
                }
                
                break;
        }
        if (_attackTarget != null)
        {
            _skillTargetPos = _attackTarget.transform.position;
        }
        else
        {
            _skillTargetPos = position;
        }
        return reList;
    }


    /// <summary>
    /// Returns the units on one side that a shape around position touches; isPlayer picks the
    /// Player layer, otherwise Enemy. Entries can be null when a hit collider has no UnitBase, so
    /// callers must check each one.
    /// </summary>
    public virtual List<UnitBase> GetRoundTargetDamage(
            bool isPlayer, Vector3 position, Vector3 direction, float angle, float radius
            )
    {
        List<UnitBase> reList = new List<UnitBase>();
        // An angle of about zero means a straight line: every hit along direction, up to radius,
        // is taken.
        if (angle <= 0.01f)
        {
            RaycastHit[] hits = Physics.RaycastAll(position, direction, radius, 1 << (isPlayer == true ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));
            for (int i = 0; i < hits.Length; i++)
            {
                reList.Add(hits[i].collider.GetComponent<UnitBase>());
            }
        }
        else if (angle >= 359)
        {
            // An angle of 359 or more counts as a full circle, so every collider in the sphere is
            // taken.
            Collider[] hits = Physics.OverlapSphere(position, radius, 1 << (isPlayer == true ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));
            for (int i = 0; i < hits.Length; i++)
            {
                reList.Add(hits[i].GetComponent<UnitBase>());
            }
        }
        else
        {
            // Any angle in between is a cone around direction, cut from the same sphere query.
            Collider[] hits = Physics.OverlapSphere(position, radius, 1 << (isPlayer == true ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("Enemy")));
            for (int i = 0; i < hits.Length; i++)
            {
                Vector3 direc = (hits[i].transform.position - position);
                // A unit is kept when it lies within half the angle plus 5 degrees of direction;
                // for an angle of 60 that means under 35 degrees to either side.
                if (Vector3.Angle(direc, direction) < (angle * 0.5f) + 5)
                {
                    reList.Add(hits[i].GetComponent<UnitBase>());
                }
            }
        }
        return reList;
    }

    /// <summary>
    /// Only damageType 0 has an effect; it lands the skill once enough time has passed.
    /// </summary>
    private void SkillFiring( int damageType, float time)
    {
        switch (damageType)
        {
            case 0:
                // The skill lands once the elapsed time exceeds ready-firing time, firing effect
                // speed, firing effect start and finish delay added together, for example 0.2 +
                // 0.1 + 0.3 + 0.4 = 1.0 s.
                if (time > (_skill1_EffectAttribute._readyFiringTime + _skill1_EffectAttribute._firingEffectSpeed + _skill1_EffectAttribute._firingEffectStart) + _skill1_EffectAttribute._finishDelayStart)
                {
                    // The skill lands only while the skill clip is the current state; otherwise
                    // time keeps adding up and the check repeats on the next step.
                    if (_aniStateInfo.shortNameHash == Constant.Constant.skillCode)
                    {
                        SkillStart();
                        
                        // Setting _skillEvent stops UseSkillUpdate from calling this again during
                        // the same cast.
                        _attackEffectTime = 0;
                        _skillEvent = true;
                        _effectManager.InObjAttackEffect(
                            _skill1_EffectAttribute._finishEffectPrefab,
                            _myTransform,
                            _skill1_EffectAttribute._finishEffectEnd,
                            this,
                            _skill1_EffectAttribute._finishAudioClip
                        );
                    }
                }
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }
    #endregion
}

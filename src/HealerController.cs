/*
 * Turns a unit into a healer that seeks out damaged allies instead of enemies. Targets come from
 * the troop: FindHealthLowTroop picks an allied troop, then heroes take that troop's GetTroop unit
 * and other units take a random damaged one. SetAttackMove and the path methods walk toward the
 * target, SetUnitAttack checks range and health, and AttackUpdate applies the heal once per
 * animation using the normal attack timings. These methods share _endPosition, _attackTarget,
 * _deltaTime and the path-request flag, which together decide the next state.
 */
using Constant;
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class HealerController : UnitBase {

    Vector3 _attackTargetPosition;

    #region ATTACK
    /// <summary>
    /// Runs each fixed step while healing; the body is frozen so the healer stands still for the
    /// whole animation.
    /// </summary>
    protected override void AttackUpdate()
    {
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector3.zero;

        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // A finished attack clip ends the cast. With a target the healer waits in idle for the
            // next term; without one it searches again.
            if (_aniStateInfo.normalizedTime >= 1)
            {
                if (_aniStateInfo.shortNameHash == Constant.Constant.attack1Code ||
                    _aniStateInfo.shortNameHash == Constant.Constant.attack2Code )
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
            // _attackEvent limits the heal to one per animation; it is cleared in SetUnitAttack,
            // and in SetAttackMove when a target exists.
            if (!_attackEvent)
            {
                _attackEffectTime += Time.fixedDeltaTime;
                if (_aniStateInfo.shortNameHash == Constant.Constant.attack1Code ||
                    _aniStateInfo.shortNameHash == Constant.Constant.attack2Code)
                {
                    // _currentAttackAni selects which normal attack's timing and effect values are
                    // used; values 0 and 1 are handled.
                    switch (_currentAttackAni)
                    {
                        case 0:
                            // The heal lands after ready-firing time plus firing effect start; for
                            // example 0.2 + 0.3 means 0.5 s into the clip.
                            if (_attackEffectTime > _nomal1_EffectAttribute._readyFiringTime + _nomal1_EffectAttribute._firingEffectStart)
                            {
                                if (_attackTarget == null)
                                {
                                    _attackEvent = true;
                                    SetAttackMove();
                                    return;
                                }
                                // A target that moved out of _rangeBound during the wind-up gets
                                // no heal; the healer moves after it instead.
                                if (Vector3.Distance(
                                            _attackTarget.transform.position,
                                             _myTransform.position
                                             ) < _attribute._rangeBound)
                                {
                                    // Only the first attack turns the healer to face the target
                                    // before healing.
                                    _myTransform.forward =
                                            _attackTarget.transform.position - _myTransform.position;
                                    if (_attackTarget != null && _attackTarget._state != UNIT_STATE.DEATH)
                                    {
                                        // The heal amount is this unit's GetAttackPower value.
                                        _attackTarget.SetHeal(
                                            _attribute.GetAttackPower(),
                                            _nomal1_EffectAttribute
                                            );
                                    }
                                }
                                else
                                {
                                    SetAttackMove();
                                }
                                // The cast is marked done and the timer reset whether or not the
                                // heal applied, so a further heal needs a new attack.
                                _attackEvent = true;
                                _attackEffectTime = 0;
                            }
                            break;
                        case 1:
                            if (_attackEffectTime > _nomal2_EffectAttribute._readyFiringTime + _nomal2_EffectAttribute._firingEffectStart)
                            {
                                if (_attackTarget == null)
                                {
                                    _attackEvent = true;
                                    SetAttackMove();
                                    return;
                                }
                                if (Vector3.Distance(
                                            _attackTarget.transform.position,
                                             _myTransform.position
                                             ) < _attribute._rangeBound)
                                {
                                    if (_attackTarget != null && _attackTarget._state != UNIT_STATE.DEATH)
                                    {
                                        _attackTarget.SetHeal(
                                            _attribute.GetAttackPower(),
                                            _nomal2_EffectAttribute
                                            );
                                    }
                                }
                                else
                                {
                                    SetAttackMove();
                                }
                                _attackEvent = true;
                                _attackEffectTime = 0;
                            }
                            break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Starts a heal when possible. A target at or above full health, for example 100 of 100 HP, is
    /// dropped so that a fresh damaged ally is sought.
    /// </summary>
    public override void SetUnitAttack()
    {
        _attackEvent = false;
        _deltaTime = 0;

        if (_attackTarget == null || _attackTarget._attribute._hp >= _attackTarget._attribute._totalHp)
        {
            _attackTarget = null;
            SetAttackMove();
            return;
        }
        
        // An out-of-range target means walking closer first; a target in range makes the healer
        // turn toward it and enter ATTACK.
        if (Vector3.Distance(_attackTarget.transform.position, _myTransform.position) > _attribute._rangeBound)
        {
            SetAttackMove();
            return;

        }else
        {
            _moveDirection = _attackTarget.transform.position - _myTransform.position;
            TurnMove(5);
            SetUnitState(UNIT_STATE.ATTACK);
        }

    }

    /// <summary>
    /// Without a target it picks one and walks toward it, or goes idle when the chosen troop offers
    /// none. With a target it walks only while beyond _rangeBound and otherwise enters ATTACK.
    /// </summary>
    protected override void SetAttackMove()
    {
        if (_attackTarget == null)
        {
            TroopController sendTroop = _troop.FindHealthLowTroop(
                                _attribute._isPlayer, _troop._troopIndex);
            // When no troop is returned the unit keeps its current state and tries again on a
            // later call.
            if (sendTroop == null)
            {
                return;
            }

            if (_attribute._isHero)
            {
                _attackTarget = sendTroop.GetTroop();
            }
            else
            {
                _attackTarget = sendTroop.GetDamagedRandomUnit();
            }

            if (_attackTarget == null)
            {
                
                SetAttackIdle();
            }
            else
            {
                _endPosition = _attackTarget.transform.position;
                _rigidbody.isKinematic = false;
                _moveDirection = _endPosition - _myTransform.position;
                // ClampMagnitude caps the direction at length 1, so the unit moves at full speed
                // beyond 1 unit and slows closer in; 0.5 units away at speed 4 gives a speed of 2.
                _rigidbody.velocity =
                    Vector3.ClampMagnitude(_moveDirection, 1) * _attribute._moveSpeed;
                SetUnitState(UNIT_STATE.ATTACK_MOVE);
            }
        }
        else
        {
            _attackEvent = false;
            _deltaTime = 0;
            if (Vector3.Distance(_attackTarget.transform.position, _myTransform.position) > _attribute._rangeBound)
            {
                _endPosition = _attackTarget.transform.position;
                _rigidbody.isKinematic = false;
                _moveDirection = _endPosition - _myTransform.position;
                _rigidbody.velocity =
                    Vector3.ClampMagnitude(_moveDirection, 1) * _attribute._moveSpeed;
                SetUnitState(UNIT_STATE.ATTACK_MOVE);
            }
            else
            {
                SetUnitState(UNIT_STATE.ATTACK);
            }
        }
    }

    /// <summary>
    /// Steers toward _endPosition each fixed step; that is the target's position when movement
    /// began, not where the target is now.
    /// </summary>
    protected override void AttackMoveUpdate()
    {
        _moveDirection = _endPosition - _myTransform.position;
        _rigidbody.velocity = Vector3.ClampMagnitude(_moveDirection, 1) * _attribute._moveSpeed;
        TurnMove(3);
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // Moving less than 0.01 units since the previous step counts as blocked; this stops
            // the move and attack animations and switches to MOVE_WAIT.
            if ((_lastPosition - _myTransform.position).sqrMagnitude <
                                        0.0001f )
            {
                if(_aniStateInfo.shortNameHash != Constant.Constant.idleCode)
                {
                    _anm.SetBool(Constant.Constant.moveCode, false);
                    _anm.SetBool(Constant.Constant.attack1Code, false);
                    _anm.SetBool(Constant.Constant.attack2Code, false);
                }
                
                SetUnitState(UNIT_STATE.MOVE_WAIT);
            }
            else if(_aniStateInfo.shortNameHash != Constant.Constant.moveCode)
            {
                _anm.SetBool(Constant.Constant.moveCode, true);
            }
        }
        // _lastPosition is updated after the check so that the next step compares against this
        // step's position.
        _lastPosition = _myTransform.position;
        // Inside _rangeBound the heal begins; a lost target restarts the search.
        if (_attackTarget != null && _attackTarget.transform != null)
        {
            if (Vector3.Distance(_attackTarget.transform.position, _myTransform.position) <
                                                                            _attribute._rangeBound)
            {
                SetUnitAttack();
            }
        }
        else
        {
            SetAttackMove();
        }
    }

    /// <summary>
    /// Waits _attackTerm seconds between tries. _deltaTime is reset by SetUnitAttack, and by
    /// SetAttackMove when a target exists; otherwise a retry happens on every step.
    /// </summary>
    protected override void AttackIdleUpdate()
    {
        _deltaTime += Time.fixedDeltaTime;
        if (_deltaTime >= _attribute._attackTerm)
        {
            if (_attackTarget == null)
            {
                SetAttackMove();
            }
            else
            {
                SetUnitAttack();
            }
        }
    }



    #endregion

    #region MOVE
    /// <summary>
    /// Entered when movement has stalled. It stops the body and picks a target again. A target in
    /// range leads to idle, so AttackIdleUpdate can start the heal; an out-of-range target gets a
    /// path request unless one is already pending.
    /// </summary>
    protected override void MoveWaitUpdate()
    {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        TroopController sendTroop = _troop.FindHealthLowTroop(
                                _attribute._isPlayer, _troop._troopIndex);
        if (sendTroop == null)
        {
            return;
        }

        if (_attribute._isHero)
        {
            _attackTarget = sendTroop.GetTroop();
        }
        else
        {
            _attackTarget = sendTroop.GetDamagedRandomUnit();
        }

        if (_attackTarget != null)
        {
            _endPosition = _attackTarget.transform.position;
            if (Vector3.Distance(_attackTarget.transform.position, _myTransform.position) < _attribute._rangeBound)
            {
                SetAttackIdle();
            }
            else if (!_pathRequest)
            {
                Repath(true);
            }
            else
            {
                SetAttackIdle();
            }
        }
        else
        {
            SetAttackIdle();
        }
    }

    /// <summary>
    /// Sets _endPosition for a path request. With retarget, a new target is chosen the same way as
    /// in SetAttackMove, and a non-hero farther than _heroRange from its troop heads back to the
    /// troop's position first.
    /// </summary>
    protected override void Repath(bool retarget)
    {
        if (retarget)
        {
            TroopController sendTroop = _troop.FindHealthLowTroop(
                _attribute._isPlayer,
                _troop._troopIndex);
            if (sendTroop == null)
            {
                return;
            }

            if (_attribute._isHero)
            {
                _attackTarget = sendTroop.GetTroop();
                _endPosition = _attackTarget.transform.position;
            }
            else
            {
                _attackTarget = sendTroop.GetDamagedRandomUnit();

                if (Vector3.Distance(_myTransform.position, _troop.GetTroopPosition()) > _heroRange)
                {
                    _endPosition = _troop.GetTroopPosition();
                }
                else if (_attackTarget != null)
                {
                    _endPosition = _attackTarget.transform.position;
                }
                else
                {
                    SetAttackIdle();
                }
            }
        }
        else
        {
            if (_attackTarget != null)
            {
                _endPosition = _attackTarget.transform.position;
            }
            else
            {
                SetAttackIdle();
            }
        }

        // A path is requested unless one is pending; OnFindCompleted clears `_pathRequest`.
        if (!_pathRequest)
        {
            _pathRequest = true;
            GetComponent<Seeker>().StartPath(_myTransform.position, _endPosition, OnFindCompleted);
        }
    }

    /// <summary>
    /// Follows the path from the Seeker one waypoint at a time, with _endPosition holding the
    /// current waypoint.
    /// </summary>
    protected override void PathMoveUpdate()
    {
        _moveDirection = _endPosition - _myTransform.position;
        _rigidbody.isKinematic = false;
        _rigidbody.velocity = Vector3.ClampMagnitude(_moveDirection, 1) * _attribute._moveSpeed;
        TurnMove(3);
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // Moving no more than _moveRange in squared distance per step counts as stalled; once
            // the stall time exceeds _repathTime, a fresh target and path are requested.
            if ((_lastPosition - _myTransform.position).sqrMagnitude <= _moveRange)
            {
                if (_aniStateInfo.shortNameHash != Constant.Constant.idleCode)
                {
                    _anm.SetTrigger(Constant.Constant.idleCode);
                    _anm.SetBool(Constant.Constant.moveCode, false);
                    _anm.SetBool(Constant.Constant.attack1Code, false);
                    _anm.SetBool(Constant.Constant.attack2Code, false);
                }

                if (_delayPathTime > _repathTime)
                {
                    _delayPathTime = 0;
                    Repath(true);
                }
                else
                {
                    _delayPathTime += Time.fixedDeltaTime;
                }
            }
            else
            {
                // Any real movement clears both stall timers.
                _delayPathTime = 0;
                _moveWaitTime = 0;
                if (_aniStateInfo.shortNameHash != Constant.Constant.moveCode)
                {
                    _anm.SetBool(Constant.Constant.moveCode, true);
                }
            }
        }
        _lastPosition = _myTransform.position;
        // Reaching heal range at any point interrupts the path.
        if (_attackTarget != null && Vector3.Distance(_attackTarget.transform.position, _myTransform.position) < _attribute._rangeBound)
        {
            SetUnitAttack();
        }
        else if (_moveDirection.sqrMagnitude <= 0.5f)
        {
            // The current waypoint counts as reached within about 0.71 units, because 0.5 is
            // compared with the squared distance. The reached waypoint is then dropped from the
            // list.
            if (_vectorPath != null)
            {
                if (_vectorPath.Count > 0)
                {
                    _vectorPath.RemoveAt(0);
                }

                if (_vectorPath.Count > 0)
                {
                    // After the removal above the first remaining entry is the next waypoint.
                    _endPosition = _vectorPath[0];
                    // Height is set to zero so that distance and direction stay on the ground
                    // plane.
                    _endPosition.y = 0;
                    _moveDirection = (_endPosition - _myTransform.position).normalized;
                    _moveDirection.y = 0;
                    // A non-hero whose next waypoint lies within 1.2 radii of the troop position
                    // (under 1.2 units for radius 1) picks its target and path again.
                    if (!_attribute._isHero &&
                            Vector3.Distance(_endPosition, _troop.GetTroopPosition()) < _attribute._radius * 1.2f)
                    {
                        Repath(true);
                    }
                }
                else
                {
                    // With no waypoints left, the unit stops and asks for a new target and path.
                    _rigidbody.isKinematic = true;
                    _rigidbody.velocity = Vector3.zero;
                    
                    Repath(true);
                }
            }
        }
    }

    /// <summary>
    /// Records opposing-side units this healer touches in _contactEnemy; collisions with allies are
    /// ignored.
    /// </summary>
    protected override void OnCollisionEnter(Collision collision)
    {
        if(
                (_attribute._isPlayer && collision.gameObject.layer == LayerMask.NameToLayer("Enemy")) ||
                (!_attribute._isPlayer && collision.gameObject.layer == LayerMask.NameToLayer("Player"))
            )
        {
            _contactEnemy.Add(collision.gameObject.GetComponent<UnitBase>());
        }
    }

    /// <summary>
    /// Removes an opposing unit from _contactEnemy when the collision ends, using the same layer
    /// test as OnCollisionEnter.
    /// </summary>
    protected override void OnCollisionExit(Collision collision)
    {
        if (
                (_attribute._isPlayer && collision.gameObject.layer == LayerMask.NameToLayer("Enemy")) ||
                (!_attribute._isPlayer && collision.gameObject.layer == LayerMask.NameToLayer("Player"))
            )
        {
            _contactEnemy.Remove(collision.gameObject.GetComponent<UnitBase>());
        }
    }

    /// <summary>
    /// Switches the unit straight to PATH_MOVE.
    /// </summary>
    public void SetNotEnemySearch()
    {
        SetUnitState(UNIT_STATE.PATH_MOVE);
    }

    #endregion
}

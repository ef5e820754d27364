/*
 * Runs a ranged enemy's attack and movement states on top of UnitBase's fixed-step loop.
 * SetUnitAttack keeps or picks a target within reach and aims at it. AttackUpdate then plays one
 * firing effect per attack animation once its timing passes, and afterwards either attacks again
 * or moves on. With no target, the unit walks toward the nearest enemy and re-paths at an interval
 * that depends on its speed. While it stands waiting, MoveWaitUpdate asks for a fresh path about
 * once a second, and _pathRequest keeps a second request from starting while one is pending.
 */
using AnimationOrTween;
using Pathfinding;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RangeEnemyController : UnitBase
{
    /// <summary>
    /// Aim point passed to the firing effect: the target's _damagePosition, or one unit above its
    /// root when that is null.
    /// </summary>
    Vector3 _attackTargetPosition;
    public float dataTest;    
    /// <summary>
    /// Only the height of this point is used, as the hit height for both attacks.
    /// </summary>
    Vector3 hitPos;
    protected override void AttackUpdate()
    {
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // When attack clip 1 or 2 has played through, the next action depends only on whether
            // a target remains.
            if (_aniStateInfo.normalizedTime >= 1f &&
                (_aniStateInfo.shortNameHash.Equals(Constant.Constant.attack1Code) ||
                _aniStateInfo.shortNameHash.Equals(Constant.Constant.attack2Code)))
            {
                if (_attackTarget != null)
                {
                    SetAttackIdle();
                }
                else
                {
                    SetAttackMove();
                }
            }
            else
            {
                if (_attackTarget != null)
                {
                    // Turns toward the target on every step while the clip plays, so the unit
                    // keeps facing a target that moves.
                    _myTransform.forward = _attackTarget.transform.position - _myTransform.position;

                    // _attackEvent limits each attack to one shot; SetUnitAttack clears it for the
                    // next attack.
                    if (_attackEvent.Equals(false))
                    {
                        _attackEffectTime += Time.fixedDeltaTime;
                        switch (_currentAttackAni)
                        {
                            case 0:
                                // The shot fires after _readyFiringTime plus _firingEffectStart,
                                // and only while attack clip 1 is current; for example, 0.3 + 0.2
                                // fires 0.5 s in.
                                if (_attackEffectTime > _nomal1_EffectAttribute._readyFiringTime + _nomal1_EffectAttribute._firingEffectStart
                                    && _aniStateInfo.shortNameHash.Equals(Constant.Constant.attack1Code))
                                {
                                    _effectManager.PlayEffect(_nomal1_EffectAttribute._firingEffectPrefab,
                                        SearchEffectPos(_nomal1_EffectAttribute._firingEffectPosition).position,
                                        _attackTarget, _attackTargetPosition, _attribute, _nomal1_EffectAttribute, hitPos.y, Vector3.zero, this,
                                        _nomal1_EffectAttribute._firingAudioClip);
                                    _attackEffectTime = 0;
                                    _attackEvent = true;
                                }
                                break;
                            case 1:
                                if (_attackEffectTime > _nomal2_EffectAttribute._readyFiringTime + _nomal2_EffectAttribute._firingEffectStart
                                    && _aniStateInfo.shortNameHash.Equals(Constant.Constant.attack2Code))
                                {
                                    _effectManager.PlayEffect(_nomal2_EffectAttribute._firingEffectPrefab,
                                        SearchEffectPos(_nomal2_EffectAttribute._firingEffectPosition).position,
                                        _attackTarget, _attackTargetPosition, _attribute, _nomal2_EffectAttribute, hitPos.y, Vector3.zero, this, _nomal2_EffectAttribute._firingAudioClip);
                                    _attackEffectTime = 0;
                                    _attackEvent = true;
                                }
                                break;
                        }

                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts one attack by clearing the shot flag and the timers and stopping the body.
    /// </summary>
    public override void SetUnitAttack()
    {
        _attackEvent = false;
        _attackEffectTime = 0;
        _deltaTime = 0;
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        if (_attackTarget == null)
        {
            _attackTarget = _unitRangeBound.GetRandomTarget();
        }
        else
        {
            // A kept target is dropped once it is more than 3 units beyond _rangeBound, for
            // example beyond 13 with a bound of 10; no new target is picked in the same call.
            if (Vector3.Distance(_attackTarget.transform.position, _myTransform.position) > _attribute._rangeBound + 3f)
            {
                _attackTarget = null;
            }
        }
        if (_attackTarget == null)
        {
            SetAttackMove();           
        }
        else
        {
            if (_attackTarget._damagePosition != null)
            {
               _attackTargetPosition = _attackTarget._damagePosition.position;
            }
            else
            {
                _attackTargetPosition = _attackTarget.transform.position + Vector3.up;
            }                       
            // The hit height is read from the finish-effect point named by attack 1's attribute,
            // and it is also used for attack 2.
            hitPos = _attackTarget.GetComponent<UnitBase>().SearchEffectPos(_nomal1_EffectAttribute._finishEffectPosition).position;
            _myTransform.forward = _attackTarget.transform.position - _myTransform.position;
            SetUnitState(UNIT_STATE.ATTACK);
        }
    }
    /// <summary>
    /// Heads for the nearest enemy with physics turned back on; AttackMoveUpdate decides what
    /// happens next.
    /// </summary>
    protected override void SetAttackMove()
    {
        _endPosition = _troop.GetNearestEnemyPosition(_myTransform.position).position;
        _rigidbody.isKinematic = false;
        SetUnitState(UNIT_STATE.ATTACK_MOVE);
    }
    /// <summary>
    /// Attacks while any unit touches the range bound, and otherwise switches to path movement.
    /// </summary>
    protected override void AttackMoveUpdate()
    {
        if (_unitRangeBound._contactUnit.Count > 0)
        {
            SetUnitAttack();
        }
        else
        {
            SetUnitState(UNIT_STATE.PATH_MOVE);
        }
    }
    protected override void MoveUpdate()
    {
        _moveDirection = _endPosition - _myTransform.position;
        _rigidbody.isKinematic = false;
        // ClampMagnitude keeps full speed beyond 1 unit from the goal and slows down in proportion
        // inside it: 0.5 units away gives half of _moveSpeed.
        _rigidbody.velocity = Vector3.ClampMagnitude(_moveDirection, 1) * _attribute._moveSpeed;
        TurnMove(3f);
        if (_anm != null)
        {
            _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
            // _moveRange is compared against a squared distance, here the distance travelled since
            // the last step.
            if ((_lastPosition - _myTransform.position).sqrMagnitude > _moveRange)
            {
                if (!_aniStateInfo.shortNameHash.Equals(Constant.Constant.moveCode))
                {
                    _anm.SetBool(Constant.Constant.moveCode, true);
                }
            }
            else
            {
                if (!_aniStateInfo.shortNameHash.Equals(Constant.Constant.idleCode))
                {
                    _anm.SetBool(Constant.Constant.moveCode, false);
                    _anm.SetBool(Constant.Constant.attack1Code, false);
                    _anm.SetBool(Constant.Constant.attack2Code, false);
                }
            }
        }
        // The re-path interval is (15 - speed) / speed seconds: speed 3 gives 4 s and speed 5
        // gives 2 s, so faster units re-path more often.
        if (_delayPathTime > (15 - _attribute._moveSpeed) / _attribute._moveSpeed)
        {
            _delayPathTime = 0;
            Repath(true);
        }
        else
        {
            _delayPathTime += Time.fixedDeltaTime;
        }
        // _lastPosition is updated after the animation check, so that check sees one step's
        // travel.
        _lastPosition = _myTransform.position;
        // Arrival uses the same squared _moveRange threshold, and the unit then stops and goes
        // idle.
        if (_moveDirection.sqrMagnitude <= _moveRange)
        {
            _rigidbody.isKinematic = true;
            _rigidbody.velocity = Vector3.zero;
            SetUnitState(UNIT_STATE.IDLE);
        }
    }
    /// <summary>
    /// Re-picks the target and goal; the argument is not read. A path to the goal is requested
    /// unless one is pending; OnFindCompleted clears the flag.
    /// </summary>
    protected override void Repath(bool retarget)
    {
        _attackTarget = _unitRangeBound.GetRandomTarget();
        if (_attackTarget != null)
        {
            _endPosition = _attackTarget.transform.position;
        }
        else
        {
            _endPosition = _troop.GetNearestEnemyPosition(_myTransform.position).position;
        }
        if (_pathRequest.Equals(false))
        {
            _pathRequest = true;
            GetComponent<Seeker>().StartPath(_myTransform.position, _endPosition, OnFindCompleted);
        }
    }
    /// <summary>
    /// Waits in place, looks for a random target on each step and attacks as soon as it finds one.
    /// </summary>
    protected override void MoveWaitUpdate()
    {
        _attackTarget = _unitRangeBound.GetRandomTarget();
        if (_attackTarget != null)
        {
            SetUnitAttack();
        }
        else
        {
            if (_anm != null)
            {
                _aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
                if (!_aniStateInfo.shortNameHash.Equals(Constant.Constant.idleCode))
                {
                    _anm.SetBool(Constant.Constant.moveCode, false);
                    _anm.SetBool(Constant.Constant.attack1Code, false);
                    _anm.SetBool(Constant.Constant.attack2Code, false);
                }
            }
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.isKinematic = true;
            _moveWaitTime += Time.fixedDeltaTime;
            // Once more than 1 s has passed, a path to the nearest enemy is requested unless one
            // is already pending; the timer restarts in either case.
            if (_moveWaitTime > 1)
            {
                _moveWaitTime = 0;
                if (!_pathRequest)
                {
                    _endPosition =  _troop.GetNearestEnemyPosition(_myTransform.position).position;
                    _pathRequest = true;
                    GetComponent<Seeker>().StartPath(_myTransform.position, _endPosition, OnFindCompleted);
                }
            }
        }
    }
}

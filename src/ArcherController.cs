/*===============================
 * ArcherController
*===============================*/
using UnityEngine;
using Pathfinding;
using System;

/// <summary>
/// Archer unit built on UnitBase. Each overridden update method handles one unit state, and the
/// Set... methods switch states and reset the timers those updates read. Attacks are fired as
/// effects through _effectManager partway through the attack animation.
/// </summary>
public class ArcherController : UnitBase
{
	/// <summary>
	/// Aim point for the fired effect, fixed when SetUnitAttack picks a target: the target's
	/// _damagePosition, or one unit above its root.
	/// </summary>
	Vector3 _attackTargetPosition;
	public float dataTest;
	/// <summary>
	/// Taken in SetUnitAttack from the target's finish-effect position; only its y is passed to
	/// PlayEffect.
	/// </summary>
	Vector3 hitPos;
	/// <summary>
	/// Runs while in ATTACK. Once an attack clip has played through, it picks the next state;
	/// otherwise it keeps facing the target and fires one effect when the clip's firing time is
	/// reached.
	/// </summary>
	protected override void AttackUpdate()
	{
		if(_anm != null)
		{
			_aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
			// normalizedTime reaches 1 when the current state has played through once. In an
			// attack state that ends this attack: SetAttackIdle while a target remains,
			// SetAttackMove when it has gone.
			if(_aniStateInfo.normalizedTime >= 1f)
			{
				if(_aniStateInfo.shortNameHash == Constant.Constant.attack1Code ||
				   _aniStateInfo.shortNameHash == Constant.Constant.attack2Code)
				{
					if(_attackTarget != null)
					{
						SetAttackIdle();
						return;
					}
					else
					{
						SetAttackMove();
						return;
					}
				}
			}
				// Reached on every call until the clip finishes.
				if(_attackTarget != null)
				{
					// Faces the target on each call; the direction keeps any height difference
					// between the two positions.
					_myTransform.forward = (_attackTarget.transform.position - _myTransform.position);
					// _attackEvent blocks a second shot in the same attack; SetUnitAttack clears
					// it for the next one.
					if(_attackEvent.Equals(false))
					{
						_attackEffectTime += Time.fixedDeltaTime;
						switch(_currentAttackAni)
						{
							
							case 0:
								// Fires on the first call after the accumulated time passes ready
								// plus start time (0.3 + 0.2 fires once past 0.5 s), and only
								// while the animator is in the matching attack state.
								if(_attackEffectTime > _nomal1_EffectAttribute._readyFiringTime + _nomal1_EffectAttribute._firingEffectStart &&
								   _aniStateInfo.shortNameHash == Constant.Constant.attack1Code)
								{
									_effectManager.PlayEffect(_nomal1_EffectAttribute._firingEffectPrefab, 
									                          SearchEffectPos(_nomal1_EffectAttribute._firingEffectPosition).position,
									                          _attackTarget, 
									                          _attackTargetPosition, 
									                          _attribute,
					                                          _nomal1_EffectAttribute,hitPos.y,Vector3.zero,this, _nomal1_EffectAttribute._firingAudioClip);
									// Resetting the timer and setting _attackEvent means the rest
									// of this clip only turns toward the target.
									_attackEffectTime = 0f;
									_attackEvent = true;
									_deltaTime = 0f;
								}
								break;
							
							case 1 :
								if(_attackEffectTime > _nomal2_EffectAttribute._readyFiringTime + _nomal2_EffectAttribute._firingEffectStart &&
								   _aniStateInfo.shortNameHash == Constant.Constant.attack2Code)
								{
									_effectManager.PlayEffect(_nomal2_EffectAttribute._firingEffectPrefab, 
									                          SearchEffectPos(_nomal2_EffectAttribute._firingEffectPosition).position,
									                          _attackTarget, 
									                          _attackTargetPosition, 
									                          _attribute,
					                                          _nomal2_EffectAttribute,hitPos.y,Vector3.zero,this, _nomal2_EffectAttribute._firingAudioClip);
									_attackEffectTime = 0f;
									_attackEvent = true;
									_deltaTime = 0f;
								}
								break;
						}
					}
				}
		}
	}

	/// <summary>
	/// Picks a new target or destination and requests a path to it through the Seeker.
	/// </summary>
	protected override void Repath(bool retarget)
	{
		// Replaced on every call, so a target that left range is dropped here even when the method
		// returns early below.
		_attackTarget = _unitRangeBound.GetRandomTarget();
		try
		{
			if(_attackTarget != null)
			{
				_endPosition = _attackTarget.transform.position;
			}
			else
			{
				// With no target in range, it heads for the nearest enemy and stores it as
				// _moveTarget; with no enemy at all, nothing else changes.
				Transform nearestEnemyPosition = _troop.GetNearestEnemyPosition(_myTransform.position);
				if(nearestEnemyPosition == null)
				{
					return;
				}
				_moveTarget = nearestEnemyPosition.GetComponent<UnitBase>();
				_endPosition = nearestEnemyPosition.position;
			}
			// While a request is pending, later calls still update _endPosition but start no
			// second path.
			if(_pathRequest.Equals(false))
			{
				_pathRequest = true;
				_startPosition = _myTransform.position;
				GetComponent<Seeker>().StartPath(_startPosition, _endPosition, OnFindCompleted);
			}
		}
		catch(Exception e)
		{
			// Exceptions, such as a missing Seeker, are logged and leave the unit in its current
			// state.
			Debug.LogWarning(e);
		}
	}

	protected override void MoveUpdate()
	{
		_moveDirection = (_endPosition - _myTransform.position);
		_rigidbody.isKinematic = false;
		// ClampMagnitude keeps full speed beyond one unit and slows near the goal: 0.5 units away
		// at _moveSpeed 4 gives velocity 2.
		_rigidbody.velocity = Vector3.ClampMagnitude(_moveDirection, 1.0f) * _attribute._moveSpeed;
		TurnMove(3f);
		if(_anm != null)
		{
			_aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
			// _moveRange is compared with squared distances. Moving less than its square root
			// since the last call counts as standing still, so the move and attack flags are
			// cleared.
			if((_lastPosition - _myTransform.position).sqrMagnitude <= _moveRange)
			{
				if(_aniStateInfo.shortNameHash != Constant.Constant.idleCode)
				{
					_anm.SetBool(Constant.Constant.moveCode, false);
					_anm.SetBool(Constant.Constant.attack1Code, false);
					_anm.SetBool(Constant.Constant.attack2Code, false);
				}
			}
			else
			{
				if(_aniStateInfo.shortNameHash != Constant.Constant.moveCode)
				{
					_anm.SetBool(Constant.Constant.moveCode, true);
				}
			}
		}
		// The repath interval shrinks as speed grows: speed 5 gives (15-5)/5 = 2 s, and speed 3
		// gives 4 s. At 15 or more the threshold is zero or below, so it repaths on every call or
		// every other call.
		if(_delayPathTime > ((15f - _attribute._moveSpeed) / _attribute._moveSpeed))
		{
			_delayPathTime = 0f;
			Repath(true);
		}
		else
		{
			_delayPathTime += Time.fixedDeltaTime;
		}
		// Stored before the arrival check so the next call measures movement from here.
		_lastPosition = _myTransform.position;
		// On arrival within range, the body is frozen and the unit goes idle.
		if(_moveDirection.sqrMagnitude <= _moveRange)
		{
			_rigidbody.isKinematic = true;
			_rigidbody.velocity = Vector3.zero;
			SetUnitState(UNIT_STATE.IDLE);
			return;
		}
	}

	/// <summary>
	/// Follows path waypoints once battle has started, until a unit comes into contact or the
	/// archer gets stuck.
	/// </summary>
	protected override void PathMoveUpdate()
	{
		if(_isBattleStart.Equals(false))
		{
			return;
		}
		else
		{
			// Any contact unit interrupts path following.
			if(_unitRangeBound._contactUnit.Count > 0)
			{
				SetUnitAttack();
				return;
			}
			else
			{
				_rigidbody.isKinematic = false;
				_moveDirection = (_endPosition - _myTransform.position);
				_rigidbody.velocity = Vector3.ClampMagnitude(_moveDirection, 1.0f) * _attribute._moveSpeed;
				TurnMove(3f);
				_aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
				// Stuck check: the unit barely moved since the last call after more than 1 s of
				// moving. The time condition keeps a unit that is just starting from counting as
				// stuck.
				if((_lastPosition - _myTransform.position).sqrMagnitude <= _moveRange && _moveTime > 1.0f)
				{
					if(_aniStateInfo.shortNameHash != Constant.Constant.idleCode)
					{
						_anm.SetBool(Constant.Constant.moveCode, false);
						_anm.SetBool(Constant.Constant.attack1Code, false);
						_anm.SetBool(Constant.Constant.attack2Code, false);
					}
					_moveTime = 0f;
					SetUnitState(UNIT_STATE.MOVE_WAIT);
					return;
				}
				else
				{
					// Moving resets the wait timer read by MoveWaitUpdate.
					_moveWaitTime = 0f;
					if(_aniStateInfo.shortNameHash != Constant.Constant.moveCode)
					{
						_anm.SetBool(Constant.Constant.moveCode, true);
					}
					_moveTime += Time.fixedDeltaTime;
					if(_delayPathTime > _repathTime)
					{
						_delayPathTime = 0f;
						Repath(true);
					}
					else
					{
						_delayPathTime += Time.fixedDeltaTime;
					}
					_lastPosition = _myTransform.position;
					// Within about 0.71 units (0.5 squared) of the waypoint, it advances. With
					// [A,B,C,D], A is removed and C becomes the goal; with two points, B stays the
					// goal; with fewer, it stops and repaths.
					if(_moveDirection.sqrMagnitude <= 0.5f)
					{
						if(_vectorPath != null)
						{
							if(_vectorPath.Count > 2)
							{
								_vectorPath.RemoveAt(0);
							}
							if(_vectorPath.Count > 1)
							{
								_endPosition = _vectorPath[1];
								// Waypoints are flattened to y = 0.
								_endPosition.y = 0f;
								_moveDirection = (_endPosition - _myTransform.position).normalized;
								_moveDirection.y = 0f;
								// A non-hero unit whose next waypoint falls within 1.2 × radius of
								// the troop position repaths; radius 5 means closer than 6 units.
								if(_attribute._isHero.Equals(false) && Vector3.Distance(_endPosition, _troop.GetTroopPosition()) < _attribute._radius * 1.2f)
								{
									Repath(true);
								}
							}
							else
							{
								_rigidbody.isKinematic = true;
								_rigidbody.velocity = Vector3.zero;
								Repath(true);
							}
						}
					}
					else 
					{
						// Still far from the waypoint but the path has fewer than two points, so a
						// new path is requested.
						if(_vectorPath.Count < 2)
						{
							Repath(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaves attack-move at once: attack when something is in contact, otherwise path move.
	/// </summary>
	protected override void AttackMoveUpdate()
	{
		if(_unitRangeBound._contactUnit.Count > 0)
		{
			SetUnitAttack();
			return;
		}
		else
		{
			SetUnitState(UNIT_STATE.PATH_MOVE);
		}
	}

	/// <summary>
	/// Waits after being stuck. Any random target in range starts an attack; otherwise the unit
	/// stands idle and repaths after more than 1 s, staying in this state meanwhile.
	/// </summary>
	protected override void MoveWaitUpdate()
	{
		_attackTarget = _unitRangeBound.GetRandomTarget();
		if(_attackTarget != null)
		{
			SetUnitAttack();
			return;
		}
		_aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
		if(_aniStateInfo.shortNameHash != Constant.Constant.idleCode)
		{
			_anm.SetBool(Constant.Constant.moveCode, false);
			_anm.SetBool(Constant.Constant.attack1Code, false);
			_anm.SetBool(Constant.Constant.attack2Code, false);
		}
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.isKinematic = true;
		_moveWaitTime += Time.fixedDeltaTime;
		if(_moveWaitTime > 1.0f)
		{
			_moveWaitTime = 0f;
			Repath(true);
		}
	}
	
	/// <summary>
	/// Same movement as PathMoveUpdate but without the contact check, so it keeps walking even with
	/// units in contact.
	/// </summary>
	protected virtual void rangeMoveUpdate()
	{
		if(_isBattleStart.Equals(false))
		{
			return;
		}
		else
		{

			_rigidbody.isKinematic = false;
			_moveDirection = (_endPosition - _myTransform.position);
			_rigidbody.velocity = Vector3.ClampMagnitude(_moveDirection, 1.0f) * _attribute._moveSpeed;
			TurnMove(3f);
			_aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
			if((_lastPosition - _myTransform.position).sqrMagnitude <= _moveRange && _moveTime > 1.0f)
			{
				if(_aniStateInfo.shortNameHash != Constant.Constant.idleCode)
				{
					_anm.SetBool(Constant.Constant.moveCode, false);
					_anm.SetBool(Constant.Constant.attack1Code, false);
					_anm.SetBool(Constant.Constant.attack2Code, false);
				}
				_moveTime = 0f;
				SetUnitState(UNIT_STATE.MOVE_WAIT);
				return;
			}
			else
			{
				_moveWaitTime = 0f;
				if(_aniStateInfo.shortNameHash != Constant.Constant.moveCode)
				{
					_anm.SetBool(Constant.Constant.moveCode, true);
				}
				_moveTime += Time.fixedDeltaTime;
				if(_delayPathTime > _repathTime)
				{
					_delayPathTime = 0f;
					Repath(true);
				}
				else
				{
					_delayPathTime += Time.fixedDeltaTime;
				}
				_lastPosition = _myTransform.position;
				if(_moveDirection.sqrMagnitude <= 0.5f)
				{
					if(_vectorPath != null)
					{
						if(_vectorPath.Count > 2)
						{
							_vectorPath.RemoveAt(0);
						}
						if(_vectorPath.Count > 1)
						{
							_endPosition = _vectorPath[1];
							_endPosition.y = 0f;
							_moveDirection = (_endPosition - _myTransform.position).normalized;
							_moveDirection.y = 0f;
							if(_attribute._isHero.Equals(false) && Vector3.Distance(_endPosition, _troop.GetTroopPosition()) < _attribute._radius * 1.2f)
							{
								Repath(true);
							}
						}
						else
						{
							_rigidbody.isKinematic = true;
							_rigidbody.velocity = Vector3.zero;
							Repath(true);
						}
					}
				}
				else 
				{
					if(_vectorPath.Count < 2)
					{
						Repath(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts an attack: clears the per-attack timers and shot flag read by AttackUpdate, stops the
	/// body, then confirms a target before entering ATTACK.
	/// </summary>
	public override void SetUnitAttack()
	{
		_attackEvent = false;
		_attackEffectTime = 0f;
		_deltaTime = 0f;
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.isKinematic = true;
		if(_attackTarget == null)
		{
			_attackTarget = _unitRangeBound.GetRandomTarget();
		}
		else if(Vector3.Distance(_attackTarget.transform.position, _myTransform.position) > (_attribute._rangeBound + 3))
		{
			// A kept target farther than _rangeBound + 3 is dropped (beyond 11 units at range 8)
			// and is not re-picked in this call.
			_attackTarget = null;
		}
		if(_attackTarget == null)
		{
			SetAttackMove();
			return;
		}
		else
		{
			if(_attackTarget._damagePosition != null)
			{
				_attackTargetPosition = _attackTarget._damagePosition.position;
			}
			else
			{
				_attackTargetPosition = _attackTarget.transform.position + Vector3.up;
			}
			try
			{
				// The first attack's finish position is used for both attacks. If the lookup
				// throws, the warning is logged and the state stays unchanged.
				hitPos =  _attackTarget.GetComponent<UnitBase>().SearchEffectPos(_nomal1_EffectAttribute._finishEffectPosition).position;
				_myTransform.forward = (_attackTarget.transform.position - _myTransform.position);
				SetUnitState(UNIT_STATE.ATTACK);
			}
			catch(Exception e)
			{
				Debug.LogWarning(e);
			}
		}
	}

	/// <summary>
	/// Heads for the nearest enemy; does nothing when the enemy count is zero.
	/// </summary>
	protected override void SetAttackMove()
	{
		if(UnitManager.Instance.EnemyCount == 0)
		{
			return;
		}
		_endPosition = _troop.GetNearestEnemyPosition(_myTransform.position).position;
		_rigidbody.isKinematic = false;
		// If contact units are present, it switches straight back to attack; otherwise it follows
		// a path.
		if(_unitRangeBound._contactUnit.Count > 0)
		{
			SetUnitAttack();
			return;
		}
		else
		{
			SetUnitState(UNIT_STATE.PATH_MOVE);
		}
	}
}

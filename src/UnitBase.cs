using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// 모든 유닛의 바탕. Start 에 표에서 능력치와 이펙트를 읽고 자기 편 부대에 든 뒤, FixedUpdate 마다
/// 상태(UNIT_STATE)에 맞는 Update 를 부른다. 기본 Update 들은 근접 유닛의 행동(가장 가까운 적에게 걸어가 때린다)이다.
/// </summary>
public class UnitBase : MonoBehaviour
{
	public UnitAttribute _attribute = new UnitAttribute();
	// 표에 없는 스킬 값(_targetType, _rangeType, _range, _damageTerm, _destroyValue, _destroyType)은 프리팹에 저장된 값을 쓴다.
	public SkillAttribute _skillAttribute = new SkillAttribute();
	public EffectAttribute _skill1_EffectAttribute;
	public EffectManager _effectManager = new EffectManager();
	public Transform _damagePosition;
	public UNIT_STATE _state = UNIT_STATE.NONE;

	protected EffectAttribute _nomal1_EffectAttribute;
	protected EffectAttribute _nomal2_EffectAttribute;
	protected TroopController _troop;
	protected UnitRangeBound _unitRangeBound;
	protected UnitBase _attackTarget;
	protected UnitBase _moveTarget;
	protected Transform _myTransform;
	protected Rigidbody _rigidbody;
	protected Animator _anm;
	protected AnimatorStateInfo _aniStateInfo;
	protected List<UnitBase> _contactEnemy = new List<UnitBase>();
	protected List<Vector3> _vectorPath = new List<Vector3>();
	protected Vector3 _startPosition;
	protected Vector3 _endPosition;
	protected Vector3 _lastPosition;
	protected Vector3 _moveDirection;
	protected float _attackEffectTime;
	protected float _deltaTime;
	protected float _delayPathTime;
	protected float _moveTime;
	protected float _moveWaitTime;
	protected float _repathTime = 1f;
	// 한 스텝 이동 거리의 제곱과 비교한다 (0.02 이하면 멈춘 것으로 본다).
	protected float _moveRange = 0.0004f;
	protected float _heroRange = 10f;
	protected int _currentAttackAni;
	protected bool _attackEvent;
	protected bool _skillEvent;
	protected bool _skillButtonClick;
	protected bool _pathRequest;
	protected bool _isBattleStart;

	private List<GameObject> _effectObj = new List<GameObject>();
	private List<GameObject> _hitEffectObj = new List<GameObject>();
	// 맞아서 움직이지 못하는 남은 시간 (stateOverType 1)
	private float _stunTime;

	void Start()
	{
		_myTransform = transform;
		_rigidbody = GetComponent<Rigidbody>();
		_anm = GetComponentInChildren<Animator>();
		gameObject.layer = LayerMask.NameToLayer(_attribute._isPlayer ? "Player" : "Enemy");
		LoadData();
		_damagePosition = SearchEffectPos("Effect_Body");
		_unitRangeBound = new UnitRangeBound(this);
		_troop = MonoSingleton<UnitManager>.Instance.JoinTroop(this);
		_lastPosition = _myTransform.position;
		SetUnitState(UNIT_STATE.IDLE);
	}

	#region DATA
	/// <summary>
	/// 영웅: HEROES 의 idSeq 행과 레벨(SetAttackPower). 적: 스테이지와 웨이브(SetEnemyHp).
	/// 이펙트는 유닛 이펙트 이름 + "_attack1", "_attack2", "_skill" 의 DATA_EFFECT 행.
	/// </summary>
	void LoadData()
	{
		string effectName;
		if (_attribute._isHero)
		{
			DataRow row = MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows[_attribute._idSeqCode - 1];
			_attribute._name = (string)row["NAME"];
			_attribute._prefabName = (string)row["PREFAB"];
			_attribute._class = (Constant.UNIT_KIND)Enum.Parse(typeof(Constant.UNIT_KIND), (string)row["CLASS"]);
			_attribute._race = int.Parse((string)row["RACE"]);
			_attribute._initHp = Cell(row, "BASE_HP");
			_attribute._criticalRate = Cell(row, "CRI_RATE");
			_attribute._criticalPower = Cell(row, "CRI_POWER");
			_attribute._moveSpeed = (float)Cell(row, "MOVE_SPEED");
			_attribute._rangeBound = (float)Cell(row, "RANGE");
			_attribute._haveSkill = true;
			_attribute.SetAttackPower(false);
			_attribute._hp = _attribute._totalHp;
			_skillAttribute._damageType = (int)Cell(row, "SKILL_TYPE");
			_skillAttribute._power = Cell(row, "SKILL_POWER") * _attribute._nowAttackPower;
			_skillAttribute._cool = (float)Cell(row, "SKILL_COOL");
			_skillAttribute._statusControlType = (int)Cell(row, "SKILL_STATUS");
			_skillAttribute._statusControlProperty = (float)Cell(row, "SKILL_STATUS_VALUE");
			_skillAttribute._statusControlTime = (float)Cell(row, "SKILL_STATUS_TIME");
			effectName = new MatchData().MatchEffect(DATA_TABLE.HEROES, _attribute._idSeqCode)[0];
		}
		else
		{
			_attribute.SetEnemyHp();
			effectName = _attribute._prefabName;
		}
		if (!_attribute._haveSkill)
		{
			_skillAttribute = null;
		}
		_nomal1_EffectAttribute = LoadEffect(effectName + "_attack1") ?? new EffectAttribute();
		_nomal2_EffectAttribute = LoadEffect(effectName + "_attack2");
		_skill1_EffectAttribute = LoadEffect(effectName + "_skill") ?? new EffectAttribute();
	}

	static double Cell(DataRow row, string column)
	{
		return dataScr.ToDouble((string)row[column]);
	}

	/// <summary>
	/// DATA_EFFECT 의 행 하나. EffectAttribute 의 필드는 표 머리의 READY_IS_PLAY 부터 같은 순서로 놓여 있다. 없으면 null.
	/// </summary>
	static EffectAttribute LoadEffect(string name)
	{
		DataTable table = MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.DATA_EFFECT);
		DataRow row = table.Rows.Find(r => (string)r["EFFECT_NAME"] == name);
		if (row == null)
		{
			return null;
		}
		EffectAttribute effect = new EffectAttribute();
		System.Reflection.FieldInfo[] fields = typeof(EffectAttribute).GetFields();
		for (int i = 0; i < fields.Length; i++)
		{
			string cell = (string)row[table.Columns[i + 3]];
			fields[i].SetValue(effect, fields[i].FieldType == typeof(float) ? (object)(float)dataScr.ToDouble(cell) : cell);
		}
		return effect;
	}
	#endregion

	#region STATE
	protected virtual void FixedUpdate()
	{
		if (_myTransform == null || _attribute.isDie)
		{
			return;
		}
		_isBattleStart = MonoSingleton<UnitManager>.Instance._isBattleStart;
		_unitRangeBound.UpdateBound();
		// 죽은 목표는 놓는다 (몸은 2초 동안 남아 있다).
		if (_attackTarget != null && _attackTarget._attribute.isDie)
		{
			_attackTarget = null;
		}
		// 영웅이 모두 죽었으면 적은 제자리에서 쉰다 (영웅 편은 적이 없으면 스스로 쉬고, 치유사는 계속 치유한다).
		if (!_attribute._isPlayer && _isBattleStart && MonoSingleton<UnitManager>.Instance.GetTroops(true).Count == 0)
		{
			StopMove();
			SetUnitState(UNIT_STATE.IDLE);
			return;
		}
		if (_stunTime > 0f)
		{
			_stunTime -= Time.fixedDeltaTime;
			StopMove();
			return;
		}
		SkillEnableUpdate();
		switch (_state)
		{
		case UNIT_STATE.IDLE:
			IdleUpdate();
			break;
		case UNIT_STATE.MOVE:
			MoveUpdate();
			break;
		case UNIT_STATE.PATH_MOVE:
			PathMoveUpdate();
			break;
		case UNIT_STATE.MOVE_WAIT:
			MoveWaitUpdate();
			break;
		case UNIT_STATE.ATTACK:
			AttackUpdate();
			break;
		case UNIT_STATE.ATTACK_IDLE:
			AttackIdleUpdate();
			break;
		case UNIT_STATE.ATTACK_MOVE:
			AttackMoveUpdate();
			break;
		case UNIT_STATE.SKILL:
			UseSkillUpdate();
			break;
		}
	}

	/// <summary>
	/// 상태를 바꾸고 애니메이션을 맞춘다. 같은 상태면 아무것도 하지 않는다 (다시 시작하려면 먼저 _state 를 NONE 으로).
	/// 공격은 두 번째 공격 이펙트가 있으면 attack1/attack2 중 하나를 고른다.
	/// </summary>
	protected void SetUnitState(UNIT_STATE state)
	{
		if (_state == state)
		{
			return;
		}
		_state = state;
		_pathRequest = false;
		if (_anm == null || state == UNIT_STATE.SKILL || state == UNIT_STATE.DEATH)
		{
			return;
		}
		_anm.SetBool(Constant.Constant.attack1Code, false);
		_anm.SetBool(Constant.Constant.attack2Code, false);
		if (state == UNIT_STATE.ATTACK)
		{
			_currentAttackAni = _nomal2_EffectAttribute != null ? UnityEngine.Random.Range(0, 2) : 0;
			_anm.SetBool(Constant.Constant.moveCode, false);
			_anm.SetBool(_currentAttackAni == 0 ? Constant.Constant.attack1Code : Constant.Constant.attack2Code, true);
		}
		else if (state == UNIT_STATE.IDLE || state == UNIT_STATE.ATTACK_IDLE)
		{
			_anm.SetBool(Constant.Constant.moveCode, false);
		}
	}

	protected void SetAttackIdle()
	{
		_deltaTime = 0f;
		StopMove();
		SetUnitState(UNIT_STATE.ATTACK_IDLE);
	}

	/// <summary>
	/// 전투가 시작되면 적을 찾아 나선다.
	/// </summary>
	protected virtual void IdleUpdate()
	{
		StopMove();
		if (_isBattleStart)
		{
			SetAttackMove();
		}
	}

	/// <summary>
	/// 범위 안의 적, 없으면 가장 가까운 적을 노린다. 닿으면 공격, 아니면 쫓아간다.
	/// </summary>
	protected virtual void SetAttackMove()
	{
		if (!IsAlive(_attackTarget) || !InRange(_attackTarget, 0f))
		{
			_attackTarget = _unitRangeBound.GetRandomTarget();
		}
		if (_attackTarget == null)
		{
			Repath(true);
		}
		if (_attackTarget == null)
		{
			SetUnitState(UNIT_STATE.IDLE);
		}
		else if (InRange(_attackTarget, 0f))
		{
			SetUnitAttack();
		}
		else
		{
			_endPosition = _attackTarget.transform.position;
			SetUnitState(UNIT_STATE.ATTACK_MOVE);
		}
	}

	/// <summary>
	/// 가장 가까운 적을 목표(retarget)와 목적지로 삼는다.
	/// </summary>
	protected virtual void Repath(bool retarget)
	{
		Transform nearest = _troop.GetNearestEnemyPosition(_myTransform.position);
		if (nearest == null)
		{
			return;
		}
		if (retarget)
		{
			_attackTarget = nearest.GetComponent<UnitBase>();
		}
		_endPosition = nearest.position;
	}

	protected virtual void AttackMoveUpdate()
	{
		if (!IsAlive(_attackTarget))
		{
			SetAttackMove();
			return;
		}
		if (InRange(_attackTarget, 0f))
		{
			SetUnitAttack();
			return;
		}
		RepathOnTime();
		WalkTo(_attackTarget.transform.position);
	}

	/// <summary>
	/// 목적지(_endPosition)로 곧장 걷는다. 범위에 적이 들면 공격한다.
	/// </summary>
	protected virtual void PathMoveUpdate()
	{
		if (_unitRangeBound._contactUnit.Count > 0)
		{
			SetUnitAttack();
			return;
		}
		RepathOnTime();
		WalkTo(_endPosition);
	}

	/// <summary>
	/// _repathTime 마다 목표를 다시 찾는다.
	/// </summary>
	void RepathOnTime()
	{
		_delayPathTime += Time.fixedDeltaTime;
		if (_delayPathTime > _repathTime)
		{
			_delayPathTime = 0f;
			Repath(true);
		}
	}

	protected virtual void MoveUpdate()
	{
		WalkTo(_endPosition);
		if ((_endPosition - _myTransform.position).sqrMagnitude <= 0.5f)
		{
			StopMove();
			SetUnitState(UNIT_STATE.IDLE);
		}
	}

	protected virtual void MoveWaitUpdate()
	{
		StopMove();
		_moveWaitTime += Time.fixedDeltaTime;
		if (_moveWaitTime > 1f)
		{
			_moveWaitTime = 0f;
			SetAttackMove();
		}
	}

	/// <summary>
	/// 목표가 살아서 범위(+1) 안에 있으면 공격 상태로, 아니면 새 목표를 찾는다.
	/// </summary>
	public virtual void SetUnitAttack()
	{
		_attackEvent = false;
		_attackEffectTime = 0f;
		_deltaTime = 0f;
		StopMove();
		if (!IsAlive(_attackTarget))
		{
			_attackTarget = _unitRangeBound.GetRandomTarget();
		}
		if (_attackTarget == null || !InRange(_attackTarget, 1f))
		{
			SetAttackMove();
			return;
		}
		_moveDirection = _attackTarget.transform.position - _myTransform.position;
		_moveDirection.y = 0f;
		if (_moveDirection.sqrMagnitude > 0.0001f)
		{
			_myTransform.forward = _moveDirection;
		}
		SetUnitState(UNIT_STATE.ATTACK);
	}

	/// <summary>
	/// 근접 공격: 공격 애니메이션 한 번에 한 대. 준비 시간 + 끝 지연이 지나면 공격력(치명타 포함)으로 친다.
	/// </summary>
	protected virtual void AttackUpdate()
	{
		StopMove();
		if (_anm == null)
		{
			return;
		}
		_aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
		if (_aniStateInfo.normalizedTime >= 1f &&
			(_aniStateInfo.shortNameHash == Constant.Constant.attack1Code || _aniStateInfo.shortNameHash == Constant.Constant.attack2Code))
		{
			SetAttackIdle();
			return;
		}
		if (!IsAlive(_attackTarget))
		{
			SetAttackIdle();
			return;
		}
		_moveDirection = _attackTarget.transform.position - _myTransform.position;
		TurnMove(5f);
		if (!_attackEvent)
		{
			_attackEffectTime += Time.fixedDeltaTime;
			EffectAttribute effect = _currentAttackAni == 0 || _nomal2_EffectAttribute == null ? _nomal1_EffectAttribute : _nomal2_EffectAttribute;
			if (_attackEffectTime > effect._readyFiringTime + effect._finishDelayStart)
			{
				double power = _attribute.GetAttackPower();
				_attackTarget.SetDamage(power, effect, transform.position, Constant.ATTACK_DAMAGE_TYPE.NORMAL, 0, 1f, 2f,
					false, _attribute._isCritical, DAMAGE_ENUM.HERO, false);
				_effectManager.PlayEffect(effect._finishEffectPrefab, _attackTarget, effect._finishEffectEnd, this, effect._finishAudioClip);
				_attackEffectTime = 0f;
				_attackEvent = true;
			}
		}
	}

	/// <summary>
	/// 공격 사이의 쉼: _attackTerm (공격 속도 버프 _attackRate 만큼 짧아진다)이 지나면 다시 공격한다.
	/// </summary>
	protected virtual void AttackIdleUpdate()
	{
		StopMove();
		_deltaTime += Time.fixedDeltaTime;
		if (_deltaTime >= _attribute._attackTerm / (1f + _attribute._attackRate))
		{
			if (!IsAlive(_attackTarget))
			{
				_attackTarget = null;
			}
			SetUnitAttack();
		}
	}

	public virtual void BattleDefeat()
	{
		StopMove();
		SetUnitState(UNIT_STATE.IDLE);
	}

	protected void TurnMove(float speed)
	{
		Vector3 direction = _moveDirection;
		direction.y = 0f;
		if (direction.sqrMagnitude < 0.0001f)
		{
			return;
		}
		Vector3 forward = Vector3.Lerp(_myTransform.forward, direction.normalized, speed * Time.fixedDeltaTime);
		if (forward.sqrMagnitude > 0.0001f)
		{
			_myTransform.forward = forward;
		}
	}

	void WalkTo(Vector3 position)
	{
		_moveDirection = position - _myTransform.position;
		_moveDirection.y = 0f;
		_rigidbody.isKinematic = false;
		_rigidbody.velocity = Vector3.ClampMagnitude(_moveDirection, 1f) * _attribute._moveSpeed;
		TurnMove(5f);
		if (_anm != null)
		{
			_anm.SetBool(Constant.Constant.moveCode, true);
		}
		_lastPosition = _myTransform.position;
	}

	void StopMove()
	{
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.isKinematic = true;
	}

	protected static bool IsAlive(UnitBase unit)
	{
		return unit != null && !unit._attribute.isDie;
	}

	bool InRange(UnitBase unit, float margin)
	{
		return Vector3.Distance(unit.transform.position, _myTransform.position) <= _attribute._rangeBound + margin;
	}

	protected void OnFindCompleted(Path p)
	{
		_pathRequest = false;
		if (!p.error)
		{
			_vectorPath = new List<Vector3>(p.vectorPath);
		}
	}

	protected virtual void OnCollisionEnter(Collision collision)
	{
	}

	protected virtual void OnCollisionExit(Collision collision)
	{
	}
	#endregion

	#region SKILL
	/// <summary>
	/// 스킬 쿨타임. 준비되면 컴퓨터 편은 쉬는 중에 바로 쓴다 (영웅 클래스들이 자기 규칙으로 덮어쓴다).
	/// </summary>
	protected virtual void SkillEnableUpdate()
	{
		if (_skillAttribute == null)
		{
			return;
		}
		if (!_skillAttribute._skillEnable)
		{
			_skillAttribute._flowTime += Time.fixedDeltaTime;
			if (_skillAttribute._flowTime > _skillAttribute._cool)
			{
				_skillAttribute._skillEnable = true;
			}
		}
		else if (!_attribute._isPlayer && (_state == UNIT_STATE.IDLE || _state == UNIT_STATE.ATTACK_IDLE))
		{
			_skillAttribute._flowTime = 0f;
			UseSkill();
		}
	}

	/// <summary>
	/// 스킬 버튼 (플레이어 영웅은 눌러야 스킬을 쓴다).
	/// </summary>
	public void ClickSkillButton()
	{
		_skillButtonClick = true;
	}

	/// <summary>
	/// 시전 시작: 멈추고 skill 애니메이션을 처음부터 틀고, 준비 이펙트를 붙인다. 실제 한 방은 UseSkillUpdate 가 맞춘다.
	/// </summary>
	protected void UseSkill()
	{
		_skillEvent = false;
		_attackEffectTime = 0f;
		StopMove();
		SetUnitState(UNIT_STATE.SKILL);
		if (_anm != null)
		{
			_anm.SetBool(Constant.Constant.moveCode, false);
			_anm.SetBool(Constant.Constant.attack1Code, false);
			_anm.SetBool(Constant.Constant.attack2Code, false);
			_anm.SetBool(Constant.Constant.skillCode, false);
			_anm.SetBool(Constant.Constant.skillCode, true);
		}
		_effectManager.InObjAttackEffect(_skill1_EffectAttribute._readyEffectPrefab, SearchEffectPos(_skill1_EffectAttribute._readyEffectPosition),
			_skill1_EffectAttribute._readyEffectEnd, this, _skill1_EffectAttribute._readyAudioClip);
	}

	/// <summary>
	/// 기본 시전: skill 애니메이션이 끝나면 쿨타임을 다시 센다.
	/// </summary>
	protected virtual void UseSkillUpdate()
	{
		StopMove();
		if (_anm == null)
		{
			return;
		}
		_aniStateInfo = _anm.GetCurrentAnimatorStateInfo(0);
		if (_aniStateInfo.normalizedTime >= 1f && _aniStateInfo.shortNameHash == Constant.Constant.skillCode)
		{
			_skillAttribute._skillEnable = false;
			_skillAttribute._flowTime = 0f;
			_anm.SetBool(Constant.Constant.skillCode, false);
			_state = UNIT_STATE.NONE;
			SetAttackIdle();
		}
	}
	#endregion

	#region DAMAGE
	/// <summary>
	/// 피해: 방어율(_defenseRate)만큼 줄고, 적의 치명타(criticalEffect)는 두 배. stateOverType 1 은 stateOverTime 초 동안 묶는다.
	/// 피해를 전투 화면에, 보스면 보스 체력을 패널에 보이고, 0 이 되면 한 번 죽는다.
	/// </summary>
	public void SetDamage(double power, EffectAttribute effect, Vector3 hitFrom, Constant.ATTACK_DAMAGE_TYPE type, int stateOverType,
		float stateOverProperty, float stateOverTime, bool b8 = false, bool critical = false, DAMAGE_ENUM damageKind = DAMAGE_ENUM.P1, bool criticalEffect = false)
	{
		if (_attribute.isDie)
		{
			return;
		}
		double damage = power * (1.0 - Mathf.Clamp01(_attribute._defenseRate)) * (criticalEffect ? 2.0 : 1.0);
		_attribute._hp = Math.Max(0.0, _attribute._hp - damage);
		if (stateOverType == 1)
		{
			_stunTime = Mathf.Max(_stunTime, stateOverTime);
		}
		if (MonoSingleton<UIBattlePage>.Instance != null)
		{
			MonoSingleton<UIBattlePage>.Instance.SetUIDamage(damage);
		}
		if (!_attribute._isPlayer && _attribute.isBoss && MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel() != null)
		{
			MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().setBossHp(Constant.Constant.GetTextUnit(_attribute._hp, false));
		}
		if (_attribute._hp <= 0.0)
		{
			Death();
		}
	}

	/// <summary>
	/// 회복: 최대 체력을 넘지 않는다. 이펙트의 끝 이펙트를 맞은 자리에 튼다.
	/// </summary>
	public void SetHeal(double amount, EffectAttribute effect = null)
	{
		if (_attribute.isDie)
		{
			return;
		}
		_attribute._hp = Math.Min(_attribute._totalHp, _attribute._hp + amount);
		if (effect != null)
		{
			_effectManager.PlayEffect(effect._finishEffectPrefab, this, effect._finishEffectEnd, this, effect._finishAudioClip);
		}
	}

	/// <summary>
	/// 한 번만: 멈추고 death 애니메이션, 붙은 이펙트를 끄고 부대를 떠난다. 적은 _coinProbability 확률로 코인(_CoinValue)을 떨군다.
	/// 쓰러진 몸은 2초 뒤 꺼진다.
	/// </summary>
	void Death()
	{
		_attribute.isDie = true;
		_state = UNIT_STATE.DEATH;
		StopMove();
		GetComponent<Collider>().enabled = false;
		if (_anm != null)
		{
			_anm.SetBool(Constant.Constant.moveCode, false);
			_anm.SetBool(Constant.Constant.attack1Code, false);
			_anm.SetBool(Constant.Constant.attack2Code, false);
			_anm.SetBool(Constant.Constant.skillCode, false);
			_anm.SetTrigger("death");
		}
		StopEffects(_effectObj);
		StopEffects(_hitEffectObj);
		MonoSingleton<UnitManager>.Instance.LeaveTroop(this, _troop);
		SoundManager sound = MonoSingleton<SoundManager>.Instance;
		if (sound != null)
		{
			sound.PlaySystemSound(_attribute._isPlayer ? sound._soundList._heroDeath : sound._soundList._enemyDeath);
		}
		if (!_attribute._isPlayer && UnityEngine.Random.value < _attribute._coinProbability && MarchingBytes.EasyObjectPool.instance != null)
		{
			GameObject coin = MarchingBytes.EasyObjectPool.instance.GetObjectFromPool("Coin", _myTransform.position, Quaternion.identity);
			coin.GetComponent<Item>().Init(_myTransform.position, _attribute._CoinValue, true);
		}
		Invoke("HideBody", 2f);
	}

	void HideBody()
	{
		gameObject.SetActive(false);
	}
	#endregion

	#region EFFECT
	public void PushEffectObj(GameObject go)
	{
		_effectObj.Add(go);
	}

	public void PopEffectObj(GameObject go)
	{
		_effectObj.Remove(go);
	}

	public void HitPushEffectObj(GameObject go)
	{
		_hitEffectObj.Add(go);
	}

	public void HitPopEffectObj(GameObject go)
	{
		_hitEffectObj.Remove(go);
	}

	static void StopEffects(List<GameObject> list)
	{
		foreach (GameObject go in list.ToArray())
		{
			if (go == null || !go.activeSelf)
			{
				continue;
			}
			if (go.GetComponent<ArrowController>() != null)
			{
				go.GetComponent<ArrowController>().StopEffect();
			}
			else if (go.GetComponent<PlayOneEffect>() != null)
			{
				go.GetComponent<PlayOneEffect>().AllStop();
			}
		}
		list.Clear();
	}

	/// <summary>
	/// 이름의 뼈(Basic, Effect_Body, Bip001 Head, Effect_Weapon ...)를 유닛 아래에서 찾는다. 없으면 유닛 자신.
	/// </summary>
	public Transform SearchEffectPos(string posName)
	{
		Transform bone = string.IsNullOrEmpty(posName) ? null : FindBone(transform, posName);
		return bone != null ? bone : transform;
	}

	static Transform FindBone(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			child = FindBone(child, name);
			if (child != null)
			{
				return child;
			}
		}
		return null;
	}
	#endregion
}

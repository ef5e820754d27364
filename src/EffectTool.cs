/*
 * Previews attack effects on a spawned player and enemy and stores each effect's settings as one
 * row of a CSV file. Awake sets the time scale and audio, loads the row names and spawns both
 * units, adding any physics, collider and DummyUnitBase components they lack. OnGUI buttons start
 * either a full attack or a single phase. CheckEffectPrefab then chains READY, FIRING and FINISH
 * through delayed coroutines, each placing a prefab at a transform found by name through
 * DummyUnitBase.FindTransform. The save, delete and search methods match rows by their first cell,
 * and GetSearch copies a found row back into the four phase settings.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xft;
using Constant;

/// <summary>
/// _ready, _firing, _finish and _keep hold the per-phase settings, edited in the inspector or
/// filled by GetSearch. _aniName and _effectPos are scratch strings: AniWriteStr and AttackWriteStr
/// set them, and the code reads them right after. Any new call that reads them must set them first.
/// </summary>
public class EffectTool : MonoBehaviour
{

	/// <summary>
    /// 각각의 이펙트 저장되는 경로.
    /// </summary>
    private const string _dataFile = "/Resources/GameData/DATA_EFFECT.csv"; 
	/// <summary>
    /// 각각의 이펙트 경로 지정.
    /// </summary>
    private const string _effectPrefabDataPath = "Effects/";

	/// <summary>
    /// 이펙트의 네이밍. 
    /// </summary>
    public string _effectName; //이펙트 이름
	/// <summary>
	/// GetSearch looks for this name in the first column. On a match it copies the name into
	/// _effectName, so a later save replaces that same row.
	/// </summary>
	public string _searchEffectName;
	/// <summary>
	/// AniWriteStr turns this into the animator bool name ("attack1", "attack2" or "skill"), which
	/// is also the text saved in the ATTACK_ANI column.
	/// </summary>
	public ATTACK_TYPE _attackType;	//공격인지 스킬인지 판단.(Animation이 공격,스킬 구분 되어있어서.)
	/// <summary>
	/// SetAttack reads this: MELEE walks the player to the enemy before attacking, anything else
	/// attacks on the spot.
	/// </summary>
	public UNIT_TYPE _unitType;	//근거리 원거리
	/// <summary>
	/// DeleyTransition starts the phase chain at this phase. It is also the one phase for which
	/// CheckEffectPrefab starts KEEP.
	/// </summary>
	public EFFECTS _attributeEffect;
    public GameObject _prefabPlayer;	//플레이어 
	public GameObject _prefabEnemy;	//적 
	public GameObject _player;
	public GameObject _enemy;
	public AttributeReady _ready;
	public AttributeFiring _firing;
	public AttributeFinish _finish;
	/// <summary>
	/// Declared with the AttributeFinish type, so the inspector shows a _delayStart field here that
	/// the KEEP path never reads.
	/// </summary>
	public AttributeFinish _keep;
	/// <summary>
	/// Rebuilt by SetCsvData from the first cell of each data row. The header row is never
	/// included.
	/// </summary>
	public List<string> _effectList = new List<string>();  //DATA_EFFECT에 있는 데이터들 이름 리스팅하기 위해.

	// 카테고리
	public string _categoryReady = "READY";
	public string _categoryFiring = "FIRING";
	public string _categoryFinish = "FINISH";
	public string _categoryKeep = "KEEP";

	// private
	private Transform _occurrenceTrans; //Effect 발사 지점.	
	/// <summary>
	/// Null until the first AniWriteStr call, which is why InitAction checks it before clearing the
	/// animator bool.
	/// </summary>
	private string _aniName;	//어떤 애니메이션인지 체크.
	private string _effectPos;	//이펙트 발사 지점 위치값 String화.
	/// <summary>
	/// Only used for the melee approach. SetAttack sets it, and FixedUpdate clears it once
	/// MeleeAttack has run, so the attack fires once per button press.
	/// </summary>
	private bool _isAttack; //공격 버튼을 On/Off 의 용도.
	/// <summary>
	/// Set by SetAttack and cleared by InitAction. It gates FixedUpdate, StartFiring, the FINISH
	/// hand-off in SetEffectFiring and the KEEP start, so a single-phase button preview never
	/// chains into later phases.
	/// </summary>
	private bool _isAttackButton; //공격 버튼을 On/Off 의 용도.

	public Vector3 _playerPos;  //플레이어 포스.
	public Vector3 _enemyPos;   //적 포스.
	/// <summary>
	/// SetScript flattens this object into a disc under the player whose width is _radius * 2. For
	/// example, a radius of 3 gives a disc 6 units across.
	/// </summary>
	public GameObject _rangeShpere; //이펙트가 터지는 반경.
	public float _radius;   //반경 크기
	public float _speed;    //이동속도.
	/// <summary>
	/// Awake resets this to 1. It is applied to the animator only while the melee player walks;
	/// MeleeAttack puts the animator speed back to 1.
	/// </summary>
	public float _aniSpeed;    //ANIMATION 속도.
	/// <summary>
	/// Assigned only when SetScript has to add the player's Rigidbody itself; FixedUpdate fetches
	/// the component directly instead.
	/// </summary>
	public Rigidbody _rigidbody;	//무빙 이펙트시 필요.
	protected AudioSource _audioSource; //사운드.
	
	/// <summary>
	/// Limits the inspector slider to 0..1. Awake and Update copy the value to the camera's
	/// AudioSource.
	/// </summary>
	[Range(0, 1)]
	public float _soundVolume; // 사운드의 소리 조절.

	/// <summary>
	/// Degrees between neighbouring balls in ShotRadiarBall. With _fireCount 3 the fan spans 30
	/// degrees.
	/// </summary>
	private float _theta = 10;  //RadiarBall(photon)이 쏴지는 각도.
	private Vector3 _moveDirection;	//MOVE STRAIT.
	private int _fireCount = 3; //IF Radiar 선택시 Effect의 갯수.
	private Animator _playerAnimator;
	private Animator _enemyAnimator;
	/// <summary>
	/// Holds at most one entry, because ReadData replaces the dictionary on every call.
	/// </summary>
	private Dictionary<string, CsvData> _dataList;

	/// <summary>
    /// 객체의 실제 정의 (초기화).
    /// </summary>
	void Awake() {
		// Time의 스케일을 조절하여 느리게 화면에 나오게 끔.
		Time.timeScale = Constant.Constant.TIME_SCALE;

		// 유니티 모노 스크립트의 실행.
		if(Camera.main.GetComponent<AudioSource>() == null)
		{
			// Makes sure the main camera has an AudioSource, so PlaySound always has a source to
			// play on.
			Camera.main.gameObject.AddComponent<AudioSource>();
		}
		_audioSource = Camera.main.GetComponent<AudioSource>();
		_audioSource.volume = _soundVolume;
		
		// 에니메이션 스피드를 기본값으로 조절.
		_aniSpeed = 1;

		// 유닛들 속도 설정.
		GetUnitSpeed();

		// 클래스 내의 데이터 설정.
		SetCsvData();

		// unit 스크립트 부여
		SetScript();
	}

	/// <summary>
    /// Unity Editor단에서 이펙트툴 업데이트 처리(volume만)
    /// </summary>
	void Update() {
		// Copied every frame so that moving the slider in play mode changes the volume at once.
		_audioSource.volume = _soundVolume;
	}

	
//∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬
//∬ DATA 클래스 내의 함수 #DATA.SET #DATA.GET #DATA.SEARCH ∬
//∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬∬
//DATA.SET
	public void SetCsvData() {
		//해당 우리가 만든 List가 있을 경우 걔를 지운다. 1번의 버튼 눌렀을 때 List에 2번 3번등 5번을 계속 받을 수 있기에
		if(_effectList.Count > 0) {
			_effectList.Clear(); 
		}
		// Refills _dataList from the Resources copy of the same CSV. The name list below is read
		// straight from the file on disk.
		ReadData("DATA_EFFECT");
		FileStream fs;
		//한 줄을 읽어야 하기 때문에.
		string[] lineList = File.ReadAllLines(Application.dataPath + _dataFile);
		// The stream is opened only to be closed again, even when a row below throws; the data
		// itself comes from ReadAllLines above.
		fs = File.Open(Application.dataPath + _dataFile, FileMode.Open);
		try {
			// List에 적용
			for (int i = 1; i < lineList.Length; i++) {   //첫번째에 헤더가 한줄이 있기에 1부터 시작.
				// Keeps the text before the first comma; for example "FireBall,attack1,MELEE,..."
				// gives "FireBall". A line with no comma, including an empty one, makes IndexOf
				// return -1, and Substring throws; the finally block still closes the stream.
				_effectList.Add(lineList[i].Substring(0, (lineList[i].IndexOf(','))));
			}
		} finally {
			fs.Close(); 
		}
		//기 존재한 Datalist가 있을 경우 지운다. SEARCH의 경우 하나만 있어야 하기에,
		if(_dataList != null) {
			// _dataList ends this method empty, so GetData returns null until ReadData runs again.
			_dataList.Clear();
		}
	}

	private void SetScript() {
		// The code from here on works with these scene copies, never with the prefabs themselves.
		_player = Instantiate(_prefabPlayer);
		_enemy = Instantiate(_prefabEnemy);
		
		// DummyUnitBase is required, because SetEffectPos and every hit-bone lookup call
		// FindTransform on it.
		if (_player.GetComponent<DummyUnitBase>() == null) {
			_player.AddComponent<DummyUnitBase>();
		}

		Rigidbody playRigid = _player.GetComponent<Rigidbody>();
		if (playRigid == null) {
			playRigid = _player.AddComponent<Rigidbody>();
			playRigid.useGravity = false;
			playRigid.isKinematic = false;
			// Gravity is off, Y position is frozen and X/Z rotation is frozen. The velocity set in
			// FixedUpdate therefore slides the player over the ground plane, and the player can
			// turn only about Y.
			playRigid.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			_rigidbody = _player.GetComponent<Rigidbody>();
		}

		if (_player.GetComponent<SphereCollider>() != null) {
			;
		} else {
			_player.AddComponent<SphereCollider>();
		}

		if (_enemy.GetComponent<SphereCollider>() != null) {
			;
		} else {
			_enemy.AddComponent<SphereCollider>();
		}

		if (_enemy.GetComponent<DummyUnitBase>() == null) {
			_enemy.AddComponent<DummyUnitBase>();
			// The enemy's collider is disabled only when DummyUnitBase had to be added here; a
			// prefab that already carries the component keeps its collider on.
			_enemy.GetComponent<SphereCollider>().enabled = false;
		}

		if (_enemy.GetComponent<Rigidbody>() == null) {
			_enemy.AddComponent<Rigidbody>();
			_enemy.GetComponent<Rigidbody>().useGravity = false;
			// Kinematic, so the physics engine never moves the enemy when the player runs into it.
			_enemy.GetComponent<Rigidbody>().isKinematic = true;
			_enemy.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		}

		if (_enemy.GetComponent<SphereCollider>() != null) {
			;
		} else {
			_enemy.AddComponent<SphereCollider>();
		}

		_player.transform.position = _playerPos;
		_enemy.transform.position = _enemyPos;
		// Turns each unit to face the other, so the player's forward axis points at the enemy. The
		// effect rotations and the radial fan are built from that axis.
		_player.transform.LookAt(_enemy.transform);
		_enemy.transform.LookAt(_player.transform);

		if(_rangeShpere != null) {
			// The disc sits 0.01 above the ground under the player, with its X and Z scale set to
			// the diameter.
			_rangeShpere.transform.position = new Vector3(_player.transform.position.x, 0.01f, _player.transform.position.z);
			_rangeShpere.transform.localScale = new Vector3(_radius * 2, 0.01f, _radius * 2);
		}

		_player.layer = LayerMask.NameToLayer("Player");
		_enemy.layer = LayerMask.NameToLayer("Enemy");
	}	

	void FixedUpdate() {
		//공격 버튼이 눌린게 확인 될 경우.
		if(_isAttackButton) {
			// While more than 2 units away, the player moves toward the enemy. ClampMagnitude only
			// shortens vectors longer than 1, and the 2-unit test stops the walk first, so the
			// speed is always _speed. For example, with the enemy 10 units away and _speed 2, the
			// player moves at 2 units per second.
			if (Vector3.Distance(_player.transform.position, _enemy.transform.position) > 2.0f && _isAttack == true) {
					_player.GetComponent<Rigidbody>().isKinematic = false;
					_moveDirection = (_enemy.transform.position - _player.transform.position);
					_player.transform.forward = _moveDirection;
					_player.GetComponent<Rigidbody>().velocity = Vector3.ClampMagnitude(_moveDirection, 1.0F) * _speed;
			} else if (_isAttack == true) {
					// Stops the walk, starts the attack and clears _isAttack, so later physics
					// steps do nothing until the next SetAttack.
					_player.GetComponent<Rigidbody>().velocity = Vector3.zero;
					MeleeAttack();  //여기서 공격판단
					_isAttack = false;
			}
		}
	}
	
	void OnGUI() {
		// InitAction resets the scene immediately, and SetAttack follows 0.1 s later. Invoke
		// counts in scaled time, so Time.timeScale stretches that delay.
		if (GUI.Button(new Rect(10,10,70,50), "공격")) {
			InitAction();
			Invoke("SetAttack", 0.1f);
		}

		// These phase buttons never set _isAttackButton (InitAction clears it), so only the chosen
		// phase plays; StartFiring and the FINISH hand-off see the flag off and stop there.
		if(GUI.Button(new Rect(110, 10, 70, 50), "READY")) {
			if(_ready._isPlay == true) {
				InitAction();
				StartCoroutine("DelayAction", "READY");
			} else {
				Debug.Log("_ready._isPlay의 체크가 FALSE입니다.");
			}
		}

		if(GUI.Button(new Rect(210, 10, 70, 50), "FIRING")) {
			if(_firing._isPlay == true) {
				InitAction();
				StartCoroutine("DelayAction", "FIRING");
			} else {
				Debug.Log("_firing._isPlay의 체크가 FALSE입니다.");
			}
		}

		if(GUI.Button(new Rect(310, 10, 70, 50), "FINISH")) {
			if(_finish._isPlay == true) {
				InitAction();
				StartCoroutine("DelayAction", "FINISH");
			} else {
				Debug.Log("_finish._isPlay의 체크가 FALSE입니다.");
			}
		}

		if(GUI.Button(new Rect(410, 10, 70, 50), "KEEP")) {
			if(_keep._isPlay == true) {
				InitAction();
				StartCoroutine("DelayAction", "KEEP");
			} else {
				Debug.Log("_keep._isPlay의 체크가 FALSE입니다.");
			}
		}

		// Fires without InitAction and regardless of _firing._isPlay, so _firing._effectPrefab
		// must be set for this to spawn anything.
		if(GUI.Button(new Rect(410, 50, 70, 50), "RADIAR")) {
			ShotRadiarBall();
		}
	}

	private void InitAction() {
		if (_aniName != null) {
			// Clears the previous attack bool so the animator can enter that state again on the
			// next attack.
			_player.GetComponentInChildren<Animator>().SetBool(_aniName, false);
		}
		
		_enemy.GetComponentInChildren<Animator>().SetTrigger("death");
		_isAttackButton = false;
		// Puts the player back at the start point before a new preview.
		_player.transform.position = _playerPos;
	}

	IEnumerator DelayAction(string effect) {
		// Waits 0.01 s of scaled time, so the new animation and effects start on a later frame
		// than the reset done by InitAction.
		yield return new WaitForSeconds(0.01f);

		switch (effect) {
			case "READY" :
				// READY sets the attack animation. FIRING only refreshes _aniName without starting
				// the animation, FINISH keeps the last _aniName, and KEEP spawns at once with no
				// delay.
				AniWriteStr(_attackType);
				_player.GetComponentInChildren<Animator>().SetBool(_aniName, true);
				CheckEffectPrefab(EFFECTS.READY);
				break;
			case "FIRING" :
				AniWriteStr(_attackType);
				CheckEffectPrefab(EFFECTS.FIRING);
				break;
			case "FINISH" :
				CheckEffectPrefab(EFFECTS.FINISH);
				break;
			case "KEEP" :
				SetEffectKeep();
				break;
		}
		
		
	}

	IEnumerator SetEffectReady(float time) {
		yield return new WaitForSeconds(time);

		// The sound plays even when the prefab is missing and nothing else happens.
		PlaySound(_ready._audioClip);

		if(_ready._effectPrefab == null) {
			Debug.Log("_ready._effectPrefab이 없습니다.");
		} else {
			GameObject tempEffect = Instantiate(_ready._effectPrefab); 
			// AttackWriteStr must run before SetEffectPos, because SetEffectPos reads the
			// _effectPos it writes.
			AttackWriteStr(_ready._effectPosition);
			SetEffectPos(SetTargetSwich(_ready._effectTarget));
			// Parenting and zeroing the local position makes the effect follow the bone it was
			// attached to.
			tempEffect.transform.SetParent(_occurrenceTrans);
			tempEffect.transform.localPosition = Vector3.zero;
			tempEffect.transform.eulerAngles = _player.transform.eulerAngles;
			if(tempEffect.transform.childCount > 0) {
				// Only the first child is scaled to match the player's scale.
				tempEffect.transform.GetChild(0).transform.localScale = _player.transform.localScale;
			}

			// A prefab with no children has no first child to scale and no trail to set up.
			if(tempEffect.transform.childCount > 0 && tempEffect.transform.GetChild(0).GetComponent<XWeaponTrail>() != null) {
				Transform[] allTransforms = tempEffect.transform.GetComponentsInChildren<Transform>();

				foreach(Transform trans in allTransforms) {
					if(trans.GetComponent<XWeaponTrail>() != null) {
						// Calls SetInit on each XWeaponTrail anywhere under the effect, not only
						// on the first child.
						trans.GetComponent<XWeaponTrail>().SetInit();
					}
				}
		}
			
			// The READY effect gets only its end time; the longer Init overload is used by the
			// moving FIRING effects.
			tempEffect.AddComponent<EffectObject>().Init(_ready._effectEnd);
		}
	}

	/// <summary>
	/// Any target other than PLAYER or ENEMY falls back to the player.
	/// </summary>
	private GameObject SetTargetSwich(EFFECT_TARGET target) {
		switch(target) {
			case EFFECT_TARGET.PLAYER : 
				return _player;
			case EFFECT_TARGET.ENEMY :
				return _enemy;
		}
		return _player;
	}

	/// <summary>
	/// Started together with SetEffectReady, so the time counts from the start of the chain, not
	/// from the READY spawn. For example, with _effectStart 0.2 and _firingTime 0.5, READY appears
	/// at 0.2 s and FIRING is handed on at 0.5 s.
	/// </summary>
	IEnumerator StartFiring(float time) {
		yield return new WaitForSeconds(time);
		// Only a full attack continues; a single READY preview ends here.
		if(_isAttackButton) {
			CheckEffectPrefab(EFFECTS.FIRING);
		}
	}

	/// <summary>
	/// A RADIAL moving type takes priority over the equip type. After that, the first matching
	/// equip type decides how the effect is placed, and NONE spawns nothing.
	/// </summary>
	IEnumerator SetEffectFiring(float time) {
		yield return new WaitForSeconds(time);
		PlaySound(_firing._audioClip);
		if (_firing._effectPrefab == null) {
			Debug.Log("_firing._effectPrefab이 없습니다.");
			}else if (_firing._movingType == MOVE_TYPE.RADIAL) {
				ShotRadiarBall();
			} else if (_firing._effectEquipType == EFFECT_EQUIP_TYPE.WEAPON_TRAIL) {
				GameObject tempEffect = Instantiate(_firing._effectPrefab);
				AttackWriteStr(_firing._effectPosition);
				// Picks the unit from READY's target, while the HEAL and MASIC branches use
				// FIRING's own target.
				SetEffectPos(SetTargetSwich(_ready._effectTarget));
				tempEffect.transform.SetParent(_occurrenceTrans);
				tempEffect.transform.localPosition = Vector3.zero;
				tempEffect.transform.eulerAngles = _player.transform.eulerAngles;
			if(tempEffect.transform.childCount > 0 && tempEffect.transform.GetChild(0).GetComponent<XWeaponTrail>() != null) {
				Transform[] allTransforms = tempEffect.transform.GetComponentsInChildren<Transform>();
		
				foreach(Transform trans in allTransforms) {
					if(trans.GetComponent<XWeaponTrail>() != null) {
						trans.GetComponent<XWeaponTrail>().SetInit();
					}
				}
			}
				// The hit bone is always taken from the enemy at FINISH's position; StrReturnPos
				// maps NONE to "Shadow". Only its height is passed on to EffectObject.
				Transform hitBone = _enemy.GetComponent<DummyUnitBase>().FindTransform(_enemy.transform, StrReturnPos(_finish._effectPosition));
				tempEffect.AddComponent<EffectObject>().Init(_player, _occurrenceTrans, SetTargetSwich(_firing._effectTarget).transform.position, _firing._effectSpeed, _firing._highPosY, _firing._expDelay, _firing._velocityType, _firing._movingType, hitBone.transform.position.y);
			} else if (_firing._effectEquipType == EFFECT_EQUIP_TYPE.HEAL) {
				GameObject tempEffect = Instantiate(_firing._effectPrefab); 
				AttackWriteStr(_firing._effectPosition);
				SetEffectPos(SetTargetSwich(_firing._effectTarget));
				// The effect has no parent here, so setting localPosition places it at the bone's
				// world position, and it does not follow the bone.
				tempEffect.transform.localPosition = _occurrenceTrans.position;
				Transform hitBone = _enemy.GetComponent<DummyUnitBase>().FindTransform(_enemy.transform, StrReturnPos(_finish._effectPosition));
				// HEAL passes the unit it targets as Init's first argument, while the other
				// branches always pass the player.
				if (_firing._effectTarget == EFFECT_TARGET.PLAYER) {
					tempEffect.AddComponent<EffectObject>().Init(_player, _occurrenceTrans, SetTargetSwich(_firing._effectTarget).transform.position, _firing._effectSpeed, _firing._highPosY, _firing._expDelay, _firing._velocityType, _firing._movingType, hitBone.transform.position.y);
				} else {
					tempEffect.AddComponent<EffectObject>().Init(_enemy, _occurrenceTrans, SetTargetSwich(_firing._effectTarget).transform.position, _firing._effectSpeed, _firing._highPosY, _firing._expDelay, _firing._velocityType, _firing._movingType, hitBone.transform.position.y);
				}
			} else if (_firing._effectEquipType == EFFECT_EQUIP_TYPE.FIRING) {
				GameObject tempEffect = Instantiate(_firing._effectPrefab);
				AttackWriteStr(_firing._effectPosition);
				SetEffectPos(SetTargetSwich(_ready._effectTarget));
				tempEffect.transform.localPosition = _occurrenceTrans.position;
				Transform hitBone = _enemy.GetComponent<DummyUnitBase>().FindTransform(_enemy.transform, StrReturnPos(_finish._effectPosition));
				tempEffect.AddComponent<EffectObject>().Init(_player, _occurrenceTrans, SetTargetSwich(_firing._effectTarget).transform.position, _firing._effectSpeed, _firing._highPosY, _firing._expDelay, _firing._velocityType, _firing._movingType, hitBone.transform.position.y);
			} else if (_firing._effectEquipType == EFFECT_EQUIP_TYPE.PROMPT_MASIC || _firing._effectEquipType == EFFECT_EQUIP_TYPE.DURATION_MASIC) {
				GameObject tempEffect = Instantiate(_firing._effectPrefab); 
				AttackWriteStr(_firing._effectPosition);
				SetEffectPos(SetTargetSwich(_firing._effectTarget));
				tempEffect.transform.localPosition = _occurrenceTrans.position;
				Transform hitBone = _enemy.GetComponent<DummyUnitBase>().FindTransform(_enemy.transform, StrReturnPos(_finish._effectPosition));
				tempEffect.AddComponent<EffectObject>().Init(_player, _occurrenceTrans, SetTargetSwich(_firing._effectTarget).transform.position, _firing._effectSpeed, _firing._highPosY, _firing._expDelay, _firing._velocityType, _firing._movingType, hitBone.transform.position.y);
			}
			
			// Reached after every branch, including a missing prefab, so FINISH's delay is counted
			// from this moment.
			if (_isAttackButton) {
				CheckEffectPrefab(EFFECTS.FINISH);
			}
		}

	/// <summary>
	/// FINISH waits the delay worked out in CheckEffectPrefab, then plays its sound and spawns its
	/// prefab at its own target.
	/// </summary>
	IEnumerator SetEffectFinish(float time) {
		yield return new WaitForSeconds(time);

		PlaySound(_finish._audioClip);
		
		if(_finish._effectPrefab == null) {
			Debug.Log("_finish._effectPrefab이 없습니다.");
		} else {
			GameObject tempEffect = Instantiate(_finish._effectPrefab); 
			AttackWriteStr(_finish._effectPosition);
			SetEffectPos(SetTargetSwich(_finish._effectTarget));
			tempEffect.transform.SetParent(_occurrenceTrans);
			tempEffect.transform.localPosition = Vector3.zero;
			tempEffect.transform.eulerAngles = SetTargetSwich(_finish._effectTarget).transform.eulerAngles;
			tempEffect.AddComponent<EffectObject>().Init(_finish._effectEnd);
			// The enemy gets the death trigger only when a FINISH prefab was actually spawned.
			HitDamage();
		}
	}

	/// <summary>
	/// Runs immediately rather than as a coroutine; it is called from DelayAction and once per
	/// attack from CheckEffectPrefab.
	/// </summary>
	private void SetEffectKeep() {
		PlaySound(_keep._audioClip);
		if(_keep._effectPrefab == null) {
			Debug.Log("_keep._effectPrefab이 없습니다.");
		} else {
			GameObject tempEffect = Instantiate(_keep._effectPrefab); 
			AttackWriteStr(_keep._effectPosition);
			SetEffectPos(SetTargetSwich(_keep._effectTarget));
			tempEffect.transform.SetParent(_occurrenceTrans);
			tempEffect.transform.localPosition = Vector3.zero;
			tempEffect.AddComponent<EffectObject>().Init(_keep._effectEnd);
		}
	}		

	private void SetAttack() {
		_isAttackButton = true;
		// MELEE starts the walk animation at _aniSpeed and leaves the approach to FixedUpdate; any
		// other unit type attacks at once.
		if (_unitType == UNIT_TYPE.MELEE) {
			_player.GetComponentInChildren<Animator>().SetBool("move", true);
			_player.GetComponentInChildren<Animator>().speed = _aniSpeed;
			_isAttack = true;
		} else {
			RangeAttack();
		}
	}

	private void MeleeAttack() {
		// Stopping by name cancels a DeleyTransition that is still running, so quick repeated
		// attacks do not overlap.
		StopCoroutine("DeleyTransition");
		_player.GetComponentInChildren<Animator>().SetBool("move", false);
		_player.GetComponentInChildren<Animator>().speed = 1;
		AniWriteStr(_attackType);
		StartCoroutine("DeleyTransition");
	}

	private void RangeAttack() {
		StopCoroutine("DeleyTransition");
		AniWriteStr(_attackType);
		StartCoroutine("DeleyTransition");
	}

	IEnumerator DeleyTransition() {
		// If the attack state is already playing, its bool is cleared and then set again 0.001 s
		// later, so the same attack restarts.
		if (_player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName(_aniName)) {
			_player.GetComponentInChildren<Animator>().SetBool(_aniName, false);
		}

		yield return new WaitForSeconds(0.001f);
		_enemy.GetComponentInChildren<Animator>().SetTrigger("idle");
		_player.GetComponentInChildren<Animator>().SetBool(_aniName, true);
		// Starts the phase chain at the phase chosen in _attributeEffect.
		CheckEffectPrefab(_attributeEffect);
	}

	private void CheckEffectPrefab(EFFECTS type) {
		switch(type) {
			case EFFECTS.READY:
				// A disabled phase passes straight on to the next one, so the chain always reaches
				// FINISH.
				if(_ready._isPlay == false) {
					CheckEffectPrefab(EFFECTS.FIRING);
				} else {
					// Both coroutines start at the same moment; see StartFiring for how the two
					// times relate.
					StartCoroutine("SetEffectReady", _ready._effectStart);
					StartCoroutine("StartFiring", _ready._firingTime);
				}
				break;
			case EFFECTS.FIRING:
				if(_firing._isPlay == false) {
					CheckEffectPrefab(EFFECTS.FINISH);
				} else {
					StartCoroutine("SetEffectFiring", _firing._effectStart);
				}
				break;
			case EFFECTS.FINISH:
			if(_finish._isPlay == false) {
				Debug.Log("_finish._effectPrefab == null");
			} else {
				if(_ready._isPlay == true && _firing._isPlay == true && _finish._isPlay == true) {
					// With all three phases on, FINISH waits _effectSpeed plus _delayStart after
					// FIRING spawns. For example, 0.8 + 0.2 gives 1.0 s.
					StartCoroutine("SetEffectFinish", _firing._effectSpeed + _finish._delayStart);
				} else if(_ready._isPlay == false && _firing._isPlay == true && _finish._isPlay == true) {
					// With READY off, GetSearch has zeroed _ready._effectStart, so a loaded row
					// waits only _delayStart.
					StartCoroutine("SetEffectFinish", _ready._effectStart + _finish._delayStart);
				} else if(_ready._isPlay == true && _firing._isPlay == false && _finish._isPlay == true) {
					// With FIRING off, READY's StartFiring falls through to this case at
					// _firingTime, and FINISH then waits only _delayStart from there.
					StartCoroutine("SetEffectFinish", _finish._delayStart);
				} else {
					StartCoroutine("SetEffectFinish", _finish._delayStart);
				}
			}
				break;
		}
		// KEEP starts once per attack, with the phase the attack begins at, not again for each
		// phase the chain passes through.
		if (_keep._isPlay && _isAttackButton && type == _attributeEffect) {
			SetEffectKeep();
		}
	}

	/// <summary>
	/// Any other attack type leaves _aniName as it was.
	/// </summary>
	private void AniWriteStr(ATTACK_TYPE type) {
		switch (type) 
		{
		case ATTACK_TYPE.ATTACK_1 :
			_aniName = "attack1";
			break;
		case ATTACK_TYPE.ATTACK_2 :
			_aniName = "attack2";
			break;
		case ATTACK_TYPE.SKILL_1 :
			_aniName = "skill";
			break;
		}
	}

	/// <summary>
	/// EFFECT_POS values not listed here, such as NONE, leave the previous _effectPos in place, so
	/// the last phase's bone is used again.
	/// </summary>
	private void AttackWriteStr(EFFECT_POS type) {
		switch (type)
		{
		case EFFECT_POS.BASIC :
			_effectPos = "Basic";
			break;
		case EFFECT_POS.DAMAGE :
			_effectPos = "Effect_Body";
			break;
		case EFFECT_POS.Head :
			_effectPos = "Bip001 Head";
			break;
		case EFFECT_POS.WEAPON_1 :
			_effectPos = "Effect_Weapon";
			break;
		case EFFECT_POS.WEAPON_2 :
			_effectPos = "Effect_Weapon2";
			break;
		case EFFECT_POS.BONE_0 :
			_effectPos = "Bone_armHub";
			break;
		}
	}

	/// <summary>
	/// Same names as AttackWriteStr, but returned instead of stored, and anything unlisted gives
	/// "Shadow".
	/// </summary>
	private string StrReturnPos(EFFECT_POS type) {
		switch (type)
		{
		case EFFECT_POS.BASIC :
			return "Basic";
		case EFFECT_POS.DAMAGE :
			return "Effect_Body";
		case EFFECT_POS.Head :
			return "Bip001 Head";
		case EFFECT_POS.WEAPON_1 :
			return "Effect_Weapon";
		case EFFECT_POS.WEAPON_2 :
			return "Effect_Weapon2";
		case EFFECT_POS.BONE_0 :
			return "Bone_armHub";
		}
		return "Shadow";
	}

	private void SetEffectPos(GameObject target) {
		// The target must carry DummyUnitBase. The spawn code that follows reads the transform
		// found here.
		_occurrenceTrans = target.GetComponent<DummyUnitBase>().FindTransform(target.transform, _effectPos);
	}

	private void HitDamage() {
		_enemy.GetComponentInChildren<Animator>().SetTrigger("death");
	}

	/// <summary>
	/// 새로운 데이터를 입력하거나 갱신.
	/// </summary>
	public void SaveEffectData() {
			// A new file gets the 32-column header and then this row. The row has 3 shared cells
			// plus 7, 11, 6 and 5 cells for READY, FIRING, FINISH and KEEP, which also adds up to
			// 32.
			if (!File.Exists(Application.dataPath + _dataFile)) {
				string row = GetStreamWriter();
				FileStream fsGenerate = File.Create(Application.dataPath + _dataFile);	//해당하는 데이터 경로에 csv 파일 생성.
				StreamWriter writerCreate = new StreamWriter(fsGenerate);
				writerCreate.WriteLine("EFFECT_NAME,ATTACK_ANI,UNIT_TYPE,READY_IS_PLAY,READY_EFFECT_PREFAB,READY_START_TIME,READY_ENDTIME,READY_FIRING_TIME,READY_EFFECT_POSITION,READY_AUDIOCLIP,FIRING_IS_PLAY,FIRING_EFFECT_PREFAB,FIRING_START_TIME,FIRING_SPEED,FIRING_EXP_Delay,FIRING_HIGHPOS,FIRING_MOVING_TYPE,FIRING_VELOCITY_TYPE,FIRING_EQUIP_TYPE,FIRING_EFFECT_POSITION,FIRING_AUDIOCLIP,FINISH_IS_PLAY,FINISH_EFFECT_PREFAB,FINISH_DELAY_START,FINISH_ENDTIME,FINISH_EFFECT_POSITION,FINISH_AUDIOCLIP,KEEP_IS_PLAY,KEEP_EFFECT_PREFAB,KEEP_ENDTIME,KEEP_EFFECT_POSITION,KEEP_AUDIOCLIP");
				writerCreate.WriteLine(row);
				writerCreate.Close();
				fsGenerate.Close();
			}
			else {
				// An existing file gets a new row when the name is absent; otherwise the matching
				// rows are replaced.
				if (!IsHaveData()) {
				AddData(); //추가
				} else {
				ChangeData(); //갱신.			
			}
		}
	}

	public void DeleteEffectData() {
		if (File.Exists(Application.dataPath + _dataFile)) {
			string[] lineList = File.ReadAllLines(Application.dataPath + _dataFile);
			// Rewrites the file only when it holds at least one data row.
			if (lineList.Length > 1) {
				// FileMode.Create empties the file, but every line is already held in lineList.
				FileStream fs = File.Open(Application.dataPath + _dataFile, FileMode.Create);
				StreamWriter writer = new StreamWriter(fs);
				for (int i = 0; i < lineList.Length; ++i) {
					// The header is kept, and only the rows whose first cell is _effectName are
					// dropped.
					if (i == 0 || lineList[i].Split(',')[0] != _effectName) {
						writer.WriteLine(lineList[i]);
					} else {
						Debug.Log("Name : " + _effectName + " 데이터가 삭제 되었습니다.");
					}
				}
				writer.Close();
				fs.Close();
				// Rebuilds _effectList so the deleted name disappears from the list.
				SetCsvData();
			}
		}
	}

	/// <summary>
	/// The match is exact and case-sensitive against _effectName. The stream opened here is only
	/// closed again; the search uses the lines read above.
	/// </summary>
	public bool IsHaveData() {
		FileStream fs;
		string[] lineList = File.ReadAllLines(Application.dataPath + _dataFile);
		fs = File.Open(Application.dataPath + _dataFile, FileMode.Open);
		for (int i = 1; i < lineList.Length; ++i) {
			// Only a row whose first cell is the name counts; the header is skipped.
			if(lineList[i].Split(',')[0] == _effectName) {
				fs.Close();
				return true;
			}
		}
		fs.Close();
		return false;
	}

	public void AddData() {
		string row = GetStreamWriter();
		// Appends after the last row; the header is not checked here.
		FileStream fsAdd = File.Open(Application.dataPath + _dataFile, FileMode.Append);	//파일 호올
		StreamWriter writerAdd = new StreamWriter(fsAdd);
		writerAdd.WriteLine(row);
		writerAdd.Close();
		fsAdd.Close();
		// Rebuilds _effectList so the new name is listed.
		SetCsvData();
	}

	/// <summary>
	/// _effectList is not rebuilt here, because the replaced row keeps the same name.
	/// </summary>
	public void ChangeData() {
		if (File.Exists(Application.dataPath + _dataFile)) {
			string[] lineList = File.ReadAllLines(Application.dataPath + _dataFile);
			if (lineList.Length > 1) {
				// The row is built before FileMode.Create truncates the file, so a row that cannot
				// be built leaves the file as it was.
				string row = GetStreamWriter();
				FileStream fs = File.Open(Application.dataPath + _dataFile, FileMode.Create);
				StreamWriter writer = new StreamWriter(fs);
				for (int i = 0; i < lineList.Length; ++i) {
					// The header is kept and the rows whose first cell is _effectName are removed;
					// the new row is appended at the end, so an updated entry moves to the bottom.
					if (i == 0 || lineList[i].Split(',')[0] != _effectName) {
						writer.WriteLine(lineList[i]);
					}
				}
				writer.WriteLine(row);
				writer.Close();
				fs.Close();
			}
		}
	}

	#region DATA.GET
	public CsvData ReadData(string fileName) {
		// A fresh dictionary on every call, so only this file's data is held.
		_dataList = new Dictionary<string, CsvData>();

		// Loads from a Resources folder, not from Application.dataPath; a missing asset is logged
		// and null is returned.
		TextAsset data = Resources.Load<TextAsset>("GameData/" + fileName);
		if (data != null) {
			CsvData csvData = new CsvData(data.text);
			_dataList.Add(fileName, csvData);
			return csvData;
		}
		else {
			Debug.LogError("No have " + fileName);
			return null;
		}
	}

	public CsvData GetData(string name) {
		// ContainsKey avoids the indexer's exception for a missing name; null is returned instead.
		if (_dataList.ContainsKey(name))
			return _dataList[name];
		else {
			Debug.LogError("No have " + name);
			return null;
		}
	}
	#endregion

	#region DATA.SEARCH
	public void GetSearch() {
		bool isSearched = false;
		// Reloads the CSV, because SetCsvData and every earlier search end by clearing _dataList.
		ReadData("DATA_EFFECT");
		CsvData data = GetData("DATA_EFFECT");
		FileStream fs;
		string[] lineList = File.ReadAllLines(Application.dataPath + _dataFile);
		fs = File.Open(Application.dataPath + _dataFile, FileMode.Open);

		for(int i = 1; i < lineList.Length; i++) {
			// Only a row whose first cell is the search name is applied; the header is skipped.
			if(lineList[i].Split(',')[0] == _searchEffectName) {
				_effectName = _searchEffectName;
				_attackType = AttackEnumToStr(data.GetString(_searchEffectName, "ATTACK_ANI"));
				_unitType = UnitTypeEnumToStr(data.GetString(_searchEffectName, "UNIT_TYPE"));
				_ready._isPlay = IsPlay(data.GetString(_searchEffectName, "READY_IS_PLAY"));
				// A disabled phase is zeroed and its prefab and clip are cleared, so nothing from
				// the previous search or the inspector is left behind. _effectTarget and _loop
				// have no column and keep their current values.
				if(_ready._isPlay == true) {
					_ready._effectPrefab = LoadPrefab(data.GetString(_searchEffectName, "READY_EFFECT_PREFAB"));
					_ready._effectStart = data.GetFloat(_searchEffectName, "READY_START_TIME");
					_ready._effectEnd = data.GetFloat(_searchEffectName, "READY_ENDTIME");
					_ready._firingTime = data.GetFloat(_searchEffectName, "READY_FIRING_TIME");
					_ready._effectPosition = EffectPosEnumToStr(data.GetString(_searchEffectName, "READY_EFFECT_POSITION"));
					_ready._audioClip = LoadAudioClip(data.GetString(_searchEffectName, "READY_AUDIOCLIP"));
				} else {
					_ready._effectPrefab = null;
					_ready._effectStart = 0;
					_ready._effectEnd = 0;
					_ready._firingTime = 0;
					_ready._effectPosition = EFFECT_POS.NONE;
					_ready._audioClip = null;
				}
				
				_firing._isPlay = IsPlay(data.GetString(_searchEffectName, "FIRING_IS_PLAY"));
				if(_firing._isPlay == true) {
					_firing._effectPrefab = LoadPrefab(data.GetString(_searchEffectName, "FIRING_EFFECT_PREFAB"));
					_firing._effectStart = data.GetFloat(_searchEffectName, "FIRING_START_TIME");
					_firing._effectSpeed = data.GetFloat(_searchEffectName, "FIRING_SPEED");
					_firing._expDelay = data.GetFloat(_searchEffectName, "FIRING_EXP_Delay");
					_firing._highPosY = data.GetFloat(_searchEffectName, "FIRING_HIGHPOS");
					_firing._movingType = MoveTypeEnumToStr(data.GetString(_searchEffectName, "FIRING_MOVING_TYPE"));
					_firing._velocityType = VelocutyTypeEnumToStr(data.GetString(_searchEffectName, "FIRING_VELOCITY_TYPE"));
					_firing._effectEquipType = EquipTypeEnumToStr(data.GetString(_searchEffectName, "FIRING_EQUIP_TYPE"));
					_firing._effectPosition = EffectPosEnumToStr(data.GetString(_searchEffectName, "FIRING_EFFECT_POSITION"));
					_firing._audioClip = LoadAudioClip(data.GetString(_searchEffectName, "FIRING_AUDIOCLIP"));
				} else {
					_firing._effectPrefab = null;
					_firing._effectStart = 0;
					_firing._effectSpeed = 0;
					_firing._expDelay = 0;
					_firing._highPosY = 0;
					_firing._movingType = MOVE_TYPE.NONE;
					_firing._velocityType = VELOCITY_TYPE.NONE;
					_firing._effectEquipType = EFFECT_EQUIP_TYPE.NONE;
					_firing._effectPosition = EFFECT_POS.NONE;
					_firing._audioClip = null;
				}
				
				_finish._isPlay = IsPlay(data.GetString(_searchEffectName, "FINISH_IS_PLAY"));
				if(_finish._isPlay == true) {
					_finish._effectPrefab = LoadPrefab(data.GetString(_searchEffectName, "FINISH_EFFECT_PREFAB"));
					_finish._delayStart = data.GetFloat(_searchEffectName, "FINISH_DELAY_START");
					_finish._effectEnd = data.GetFloat(_searchEffectName, "FINISH_ENDTIME");
					_finish._effectPosition = EffectPosEnumToStr(data.GetString(_searchEffectName, "FINISH_EFFECT_POSITION"));
					_finish._audioClip = LoadAudioClip(data.GetString(_searchEffectName, "FINISH_AUDIOCLIP"));
				} else {
					_finish._effectPrefab = null;
					_finish._effectEnd = 0;
					_finish._delayStart = 0;
					_finish._effectPosition = EFFECT_POS.NONE;
					_finish._audioClip = null;
				}
				
				_keep._isPlay = IsPlay(data.GetString(_searchEffectName, "KEEP_IS_PLAY"));
				if(_keep._isPlay == true) {
					_keep._effectPrefab = LoadPrefab(data.GetString(_searchEffectName, "KEEP_EFFECT_PREFAB"));
					_keep._effectEnd = data.GetFloat(_searchEffectName, "KEEP_ENDTIME");
					_keep._effectPosition = EffectPosEnumToStr(data.GetString(_searchEffectName, "KEEP_EFFECT_POSITION"));
					_keep._audioClip = LoadAudioClip(data.GetString(_searchEffectName, "KEEP_AUDIOCLIP"));
				} else {
					_keep._effectPrefab = null;
					_keep._effectEnd = 0;
					_keep._effectPosition = EFFECT_POS.NONE;
					_keep._audioClip = null;
				}
				isSearched = true;
			}
		}

		fs.Close();
		//검색이 끝나면 기존에 읽어온 csv 정보를 바로 삭제.
		if(_dataList != null) {
			_dataList.Clear();
		}
		if(isSearched == true) {
			Debug.Log(_searchEffectName + "의 이펙트 데이터가 있습니다.");
		} else {
			Debug.Log(_searchEffectName + "의 이펙트 데이터가 없습니다.");
		}
	}
	#endregion

	//스트링 값에 write를 담느다.
	private string GetStreamWriter() {
		// Writes the cells in header order. Each enabled phase needs a prefab, because its name is
		// read here.
		AniWriteStr(_attackType);
		string data = _effectName + "," + _aniName + "," + _unitType.ToString();
		if(_ready._isPlay == true) {
			AttackWriteStr(_ready._effectPosition);
			data += "," + _ready._isPlay.ToString() + "," + _ready._effectPrefab.name + "," + _ready._effectStart 
			+ "," + _ready._effectEnd + "," + _ready._firingTime + "," + _effectPos + "," + CheckNull(_ready._audioClip);
		} else {
			// A disabled phase writes "False" and then empty cells, keeping the column count.
			data += ",False,,,,,,";
		}

		if(_firing._isPlay == true) {
			AttackWriteStr(_firing._effectPosition);
			data += "," + _firing._isPlay.ToString() + "," + _firing._effectPrefab.name + "," + _firing._effectStart 
			+ "," + _firing._effectSpeed + "," + _firing._expDelay + "," + _firing._highPosY + "," + _firing._movingType.ToString() + "," 
			+ _firing._velocityType.ToString() + "," + _firing._effectEquipType.ToString() + "," + _effectPos + "," + CheckNull(_firing._audioClip);
		} else {
			data += ",False,,,,,,,,,,";
		}

		if(_finish._isPlay == true) {
			AttackWriteStr(_finish._effectPosition);
			data += "," + _finish._isPlay.ToString() + "," + _finish._effectPrefab.name + "," + _finish._delayStart 
			+ "," + _finish._effectEnd + "," + _effectPos + "," + CheckNull(_finish._audioClip);
		} else {
			data += ",False,,,,,";
		}

		if(_keep._isPlay == true) {
			AttackWriteStr(_keep._effectPosition);
			data += "," + _keep._isPlay.ToString() + "," + _keep._effectPrefab.name + "," + _keep._effectEnd 
			+ "," + _effectPos + "," +  CheckNull(_keep._audioClip);
		} else {
			data += ",False,,,,";
		}
		return data;
	}

	/// <summary>
	/// The text "null" marks a missing clip; LoadAudioClip reads it back as no clip.
	/// </summary>
	private string CheckNull(AudioClip audioClip) {
		if(audioClip == null) {
			return "null";
		} else {
			return audioClip.name;
		}
	}

	/// <summary>
	/// Reverses AniWriteStr; any other text reads as ATTACK_1.
	/// </summary>
	private ATTACK_TYPE AttackEnumToStr(string enumStr) {
		switch (enumStr) 
		{
		case "attack1":
			return ATTACK_TYPE.ATTACK_1;
		case "attack2":
			return ATTACK_TYPE.ATTACK_2;
		case "skill":
			return ATTACK_TYPE.SKILL_1;
		}
		return ATTACK_TYPE.ATTACK_1;
	}

	/// <summary>
	/// Position cells hold the bone names that AttackWriteStr writes; for example "Effect_Weapon"
	/// reads back as WEAPON_1.
	/// </summary>
	private EFFECT_POS EffectPosEnumToStr(string enumStr) {
		switch (enumStr) 
		{
		// Saving writes "Basic" for BASIC, but only "Shadow" is listed here, so "Basic" and any
		// other unknown text fall through to the default below.
		case "Shadow" :
			return EFFECT_POS.BASIC;
		case "Effect_Body" :
			return EFFECT_POS.DAMAGE;
		case "Bip001 Head" :
			return EFFECT_POS.Head;
		case "Effect_Weapon":
			return EFFECT_POS.WEAPON_1;
		case "Effect_Weapon2":
			return EFFECT_POS.WEAPON_2;
		case "Bone_armHub":
			return EFFECT_POS.BONE_0;
		}
		return EFFECT_POS.BASIC;
	}

	/// <summary>
	/// Reads the MOVE_TYPE names written by ToString; anything else reads as STRAIT.
	/// </summary>
	private MOVE_TYPE MoveTypeEnumToStr(string enumStr) {
		switch (enumStr) 
		{
		case "STRAIT" :
			return MOVE_TYPE.STRAIT;
		case "CURVE" :
			return MOVE_TYPE.CURVE;
		case "RADIAL" :
			return MOVE_TYPE.RADIAL;
		case "NONE" :
			return MOVE_TYPE.NONE;
		}
		return MOVE_TYPE.STRAIT;
	}

	/// <summary>
	/// Reads the VELOCITY_TYPE names written by ToString; anything else reads as UNIFORM_TYPE.
	/// </summary>
	private VELOCITY_TYPE VelocutyTypeEnumToStr(string enumStr) {
		switch (enumStr) 
		{
		case "UNIFORM_TYPE" :
			return VELOCITY_TYPE.UNIFORM_TYPE;
		case "ACCELERATION_TYPE" :
			return VELOCITY_TYPE.ACCELERATION_TYPE;
		case "NONE" :
			return VELOCITY_TYPE.NONE;
		}
		return VELOCITY_TYPE.UNIFORM_TYPE;
	}

	private LOOP_TYPE LoopTypeEnumToStr(string enumStr) {
		switch (enumStr) 
		{
		case "ONCE" :
			return LOOP_TYPE.ONCE;
		case "LOOP" :
			return LOOP_TYPE.LOOP;
		}
		return LOOP_TYPE.ONCE;
	}
	
	/// <summary>
	/// Reads the EFFECT_EQUIP_TYPE names written by ToString; anything else reads as NONE, which
	/// makes SetEffectFiring spawn nothing.
	/// </summary>
	private EFFECT_EQUIP_TYPE EquipTypeEnumToStr(string enumStr) {
		switch (enumStr) 
		{
		case "FIRING" :
			return EFFECT_EQUIP_TYPE.FIRING;
		case "WEAPON_TRAIL" :
			return EFFECT_EQUIP_TYPE.WEAPON_TRAIL;
		case "HEAL" :
			return EFFECT_EQUIP_TYPE.HEAL;
		case "PROMPT_MASIC" :
			return EFFECT_EQUIP_TYPE.PROMPT_MASIC;
		case "DURATION_MASIC" :
			return EFFECT_EQUIP_TYPE.DURATION_MASIC;
		case "NONE" :
			return EFFECT_EQUIP_TYPE.NONE;
		}
		return EFFECT_EQUIP_TYPE.NONE;
	}

	/// <summary>
	/// Any text other than "MELEE" or "RANGE" reads as MELEE.
	/// </summary>
	private UNIT_TYPE UnitTypeEnumToStr(string enumStr) {
		switch (enumStr) 
		{
		case "MELEE" :
			return UNIT_TYPE.MELEE;
		case "RANGE" :
			return UNIT_TYPE.RANGE;
		}
		return UNIT_TYPE.MELEE;
	}

	/// <summary>
	/// "True" is what bool.ToString writes. Empty cells and any other text read as false.
	/// </summary>
	private bool IsPlay(string boolStr) {
		if (boolStr == "True" || boolStr == "TRUE") {
			return true;
		}
		return false;
	}

	private GameObject LoadPrefab(string prefabName) {
		// Looks in the Resources "Effects/" folder. A missing prefab, or one that is not a
		// GameObject, gives null, and the phase then logs a missing prefab.
		return Resources.Load(_effectPrefabDataPath + prefabName) as GameObject;
	}

	private AudioClip LoadAudioClip(string audioName) {
		if (audioName == "null") {
			return null;
		} else {
			// Clips are looked up under the Resources "Sound/Effect/" folder by the name saved in
			// the audio column.
			return Resources.Load<AudioClip>("Sound/Effect/" + audioName);
		}
	}

	private void PlaySound(AudioClip audioClip) {
		if(audioClip != null) {
			_audioSource.PlayOneShot(audioClip);
		}
	}

	private void ShotRadiarBall() {
		// Spreads _fireCount copies over a fan centred on the player's facing. With _theta 10 and
		// _fireCount 3, the spread is 30, the start is 15 and the step is 15, giving yaw offsets
		// of 15, 0 and -15 degrees.
		float thetaR = _theta * _fireCount;
		float[] thetaList = new float[_fireCount];
		GameObject[] effectList = new GameObject[_fireCount];
		Vector3[] enemyPosList = new Vector3[_fireCount];
		float startTheta = thetaR / 2;
		float thetaStep = thetaR / (_fireCount - 1);
		AttackWriteStr(_firing._effectPosition);
		SetEffectPos(SetTargetSwich(_ready._effectTarget));
		Transform hitBone = _enemy.GetComponent<DummyUnitBase>().FindTransform(_enemy.transform, StrReturnPos(_finish._effectPosition));

		for (int i = 0; i < thetaList.Length; i++ ) {
			thetaList[i] = startTheta - i * thetaStep; 
			effectList[i] = Instantiate(_firing._effectPrefab, _player.transform.position, Quaternion.identity) as GameObject;
			effectList[i].transform.eulerAngles = new Vector3(_player.transform.eulerAngles.x, _player.transform.eulerAngles.y +thetaList[i], _player.transform.eulerAngles.z);
			effectList[i].transform.localPosition = _occurrenceTrans.position;
			// Each aim point lies along its ball's forward axis, at the player-enemy distance from
			// READY's target unit.
			enemyPosList[i] = SetTargetSwich(_ready._effectTarget).transform.position + (effectList[i].transform.forward) * (Vector3.Distance(_player.transform.position, _enemy.transform.position));
			effectList[i].AddComponent<EffectObject>().Init(_player, _occurrenceTrans, enemyPosList[i], _firing._effectSpeed, _firing._highPosY, _firing._expDelay, 
																				_firing._velocityType, _firing._movingType, hitBone.transform.position.y);
		}
	}

	/// <summary>
	/// Sets a fixed speed of 2, replacing any inspector value, because Awake calls this on start.
	/// </summary>
	private void GetUnitSpeed() {
		_speed = 2;
	}

	#region 클래스
	/// <summary>
	/// Marked Serializable so the inspector shows and edits these settings inside EffectTool.
	/// </summary>
	[System.Serializable]
	public class AttributeReady {
		public bool _isPlay;
		//이펙트 프리팹
		public GameObject _effectPrefab;
		//이펙트 디스폰(생성)의 시간
		public float _effectStart;
		//이펙트 디스폰(소멸)의 시간
		public float _effectEnd;
		//이펙트 디스폰(생성)의 시간
		public float _firingTime;
		//이펙트 생성 타겟
		public EFFECT_TARGET _effectTarget;
		//이펙트 생성 위치
		public EFFECT_POS _effectPosition; 
		//오디오 클립
		public AudioClip _audioClip;
	}
	/// <summary>
	/// _effectSpeed is also used as FINISH's wait when all three phases are on.
	/// </summary>
	[System.Serializable]
	public class AttributeFiring {
		public bool _isPlay;
		//이펙트 프리팹
		public GameObject _effectPrefab;
		//이펙트 디스폰(생성)의 시간
		public float _effectStart;
		//이펙트 속도
		public float _effectSpeed;
		//발사시 데미지 딜레이
		public float _expDelay;
		//이펙트가 터지는 높이.
		public float _highPosY;
		//이펙트의 움직임 타입
		public MOVE_TYPE _movingType;
		//발사체 데미지 딜레이
		public VELOCITY_TYPE _velocityType;
		//weaponTrail만 가능하게
		public EFFECT_EQUIP_TYPE _effectEquipType;
		//현재 움직임이 Loop인지 Once 인지에 대한 Loop 타입
		public LOOP_TYPE _loop;
		//이펙트의 광원점
		public EFFECT_TARGET _effectTarget;
		// FireingTag에 있는 이펙트 포인트를 기본값으로 함
		public EFFECT_POS _effectPosition; 
		public AudioClip _audioClip;
	}
	/// <summary>
	/// Used for both _finish and _keep; only FINISH reads _delayStart.
	/// </summary>
	[System.Serializable]
	public class AttributeFinish {
		public bool _isPlay;
		//이펙트 프리팹
		public GameObject _effectPrefab;
		//delay
		public float _delayStart;
		//이펙트 디스폰(소멸)의 시간
		public float _effectEnd;
		//지속형일 경우 이펙트가 시간에 따라 계속 유지하는 되는 타입.
		public LOOP_TYPE _loop;
		//이펙트의 광원점
		public EFFECT_TARGET _effectTarget;
		// FireingTag에 있는 이펙트 포인트를 기본값으로 함
		public EFFECT_POS _effectPosition; 
		public AudioClip _audioClip;
	}
	/// <summary>
	/// Its fields line up with the KEEP columns, plus _loop and _effectTarget, which are not saved
	/// to the CSV.
	/// </summary>
	[System.Serializable]
	public class AttributeKeep {
		public bool _isPlay;
		//이펙트 프리팹
		public GameObject _effectPrefab;
		//이펙트 디스폰(소멸)의 시간
		public float _effectEnd;
		//지속형일 경우 이펙트가 시간에 따라 계속 유지하는 되는 타입.
		public LOOP_TYPE _loop;
		//이펙트의 광원점
		public EFFECT_TARGET _effectTarget;
		// FireingTag에 있는 이펙트 포인트를 기본값으로 함
		public EFFECT_POS _effectPosition; 
		public AudioClip _audioClip;
	}
#endregion
}

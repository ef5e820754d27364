/*
 * Moves a pooled projectile along an iTween path and resolves its hit, either by delayed damage to
 * a target or by trigger contact with an opposing unit. An Init overload must run first: SetState
 * fills the side, power, target and timing fields, a speed step measures the flight distance, and
 * SetShot builds the path nodes and picks the motion mode that Update reads. The normalized _time
 * grows by Time.deltaTime * _speed, and the flight ends once it passes 1. Each ending path except
 * StopEffect unregisters the object from its owner and returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrowController : MonoBehaviour {

    /// <summary>
    /// _target receives the delayed damage; _thisUnitBase is the shooter, which tracks this object
    /// and supplies the effect manager.
    /// </summary>
    private UnitBase _target, _thisUnitBase;
    private double _power;
    private Vector3 _startPos, _destPos;
    private EffectAttribute _effectAttibute;
    private float _expDelay;
    private Vector3 _endTarget;
    private Vector3[] _node;
    private float _speed, _time;
    /// <summary>
    /// Reference distance for speed: a flight of _rangeDis units takes _firingEffectSpeed seconds.
    /// </summary>
    private float _rangeDis = 10f;
    /// <summary>
    /// Length of the straight run used by radial shots, measured from the spawn point along its
    /// facing.
    /// </summary>
    private float _firingMaxDis = 40f;
    private float dis;
    /// <summary>
    /// _isStart gates movement and is cleared on arrival; _isLinear picks uniform or quadratic
    /// easing; _isRadial sends arrival to RadialAttack instead of Attack.
    /// </summary>
    private bool _isStart, _isLinear, _isRadial;
    private float _perTargetDis;
    /// <summary>
    /// True when a player unit fired the shot; it sets the shot's layer, which layer OnTriggerEnter
    /// accepts, and how critical damage is applied.
    /// </summary>
    private bool _isPlayerCheck;
    private Vector3 _forward;
    /// <summary>
    /// Set for shots with no path: the object sits at the target and only counts time before
    /// attacking.
    /// </summary>
    private bool _isFallMasic;
    /// <summary>
    /// _attackType is copied from the attribute's _isRange; DelayExplosion deals damage only when
    /// it is 0.
    /// </summary>
    private int _attackType, _targetCount;
    /// <summary>
    /// _battleEnd is set by StopEffect and cleared only by the archer Init overload.
    /// </summary>
    private bool _isUnlimited, _battleEnd, _critical;

    void Update()
    {
        // Path shots move each frame, while the fall branch only advances the clock.
        if (!_isFallMasic)
        {
            if (_isLinear)
            {
                Linear();
            }
            else
            {
                EaseInQuad();
            }
        }
        else
        {
            _time += Time.deltaTime * _speed;

            // Attack clears _isStart, so this fires once even though _time keeps growing.
            if (_isStart && _time > 1f)
            {
                Attack();
            }
        }
    }

    /// <summary>
    /// Quadratic ease-in from start to end. With start 0 and end 1 it returns value squared, so 0.5
    /// gives 0.25 and the shot starts slow and speeds up.
    /// </summary>
    private float easeInQuad(float start, float end, float value)
    {
        end -= start;
        return end * value * value + start;
    }

    private void Linear()
    {
        // Stops advancing once the arrival step has cleared _isStart.
        if (_isStart && _time < 1f)
        {
            _time += Time.deltaTime * _speed;
            // Facing a point 0.01 further along the path keeps the projectile pointed along its
            // direction of travel.
            transform.LookAt(iTween.PointOnPath(_node, _time + 0.01f));
            iTween.PutOnPath(gameObject, _node, _time);

            // Arrival is checked after the move, so the last frame places the object at a _time
            // just past 1.
            if (_time > 1f)
            {
                if (_isRadial)
                {
                    RadialAttack();
                }
                else
                {
                    Attack();
                }
            }
        }
    }

    private void EaseInQuad()
    {
        if (_isStart && _time < 1f)
        {
            _time += Time.deltaTime * _speed;
            transform.LookAt(iTween.PointOnPath(_node, _time + 0.01f));
            // Position uses the eased fraction, but the arrival test still uses raw _time, so both
            // modes take the same duration.
            iTween.PutOnPath(gameObject, _node, easeInQuad(0f, 1f, _time));

            if (_time > 1f)
            {
                if (_isRadial)
                {
                    RadialAttack();
                }
                else
                {
                    Attack();
                }
            }
        }
    }

    /// <summary>
    /// Fills the side, power, critical flag, target and timing fields for both Init overloads, and
    /// applies the launch rotation that the later distance steps read through transform.forward.
    /// </summary>
    void SetState(UnitBase target, UnitAttribute unitAttribute, Vector3 attackTargetPosition, EffectAttribute effectAttibute, float hitPosY, Vector3 radialTheta)
    {
        if (unitAttribute._isPlayer)
        {
            _isPlayerCheck = true;
            gameObject.layer = LayerMask.NameToLayer("Player");
            _power = unitAttribute.GetAttackPower();
            // Player shots take the attribute's own critical flag; enemy shots roll for it below.
            _critical = unitAttribute._isCritical;
        }
        else
        {
            _isPlayerCheck = false;
            gameObject.layer = LayerMask.NameToLayer("Enemy");
            _power = unitAttribute.GetEnemyAttackPower();
            // Random.Range with ints excludes 100, so rate runs from 0 to 99 and only 96 to 99
            // pass, a 4% critical chance.
            int rate = Random.Range(0, 100);
            _critical = rate > 95 ? true : false;

        }

        _attackType = unitAttribute._isRange;

        // _endTarget is the aim point for straight, curved and fall shots.
        _endTarget = attackTargetPosition;
        transform.localEulerAngles = radialTheta;
        _expDelay = effectAttibute._firingExpDelay;
        _effectAttibute = effectAttibute;
        _target = target;
        // Restarts the flight clock so a reused pooled object starts from the beginning of its
        // path.
        _isStart = true;
        _time = 0f;

        _targetCount = 5;
    }

    /// <summary>
    /// SetDestroyType must follow SetState because it reads _endTarget and the new facing. SetShot
    /// must come last because it needs _forward and resets the motion flags.
    /// </summary>
    public void Init(UnitBase target, UnitAttribute unitAttribute, Vector3 attackTargetPosition, EffectAttribute effectAttibute, float hitPosY, Vector3 radialTheta, SkillAttribute skillAttribute, UnitBase thisUnitbase)
    {
        _thisUnitBase = thisUnitbase;
        SetState(target, unitAttribute, attackTargetPosition, effectAttibute, hitPosY, radialTheta);
        SetDestroyType(skillAttribute, effectAttibute);
        SetShot(effectAttibute, hitPosY);
    }

    public void Init(UnitBase target, UnitAttribute unitAttribute, Vector3 attackTargetPosition, EffectAttribute effectAttibute, float hitPosY, Vector3 radialTheta, UnitBase thisUnitbase)
    {
        // Cleared because a pooled object may still carry the flag from an earlier StopEffect.
        _battleEnd = false;
        _thisUnitBase = thisUnitbase;
        // Registers with the shooter. DelayExplosion or RadialAttack pops this entry when the shot
        // ends.
        thisUnitbase.PushEffectObj(gameObject);
        SetState(target, unitAttribute, attackTargetPosition, effectAttibute, hitPosY, radialTheta);
        AttackArcher(effectAttibute);
        SetShot(effectAttibute, hitPosY);

    }

    void Attack()
    {
        // Clearing _isStart stops Update from moving the object or re-entering Attack while the
        // delay runs.
        _node = null;
        _isStart = false;
        StartCoroutine("DelayExplosion");
    }

    void RadialAttack()
    {
        _node = null;
        _isStart = false;
        _isRadial = false;
        // Turning the collider off stops further OnTriggerEnter calls. SetCollider re-enables it
        // when the object is reused.
        gameObject.GetComponent<SphereCollider>().enabled = false;
        // The finish effect plays where the projectile currently is, not at _endTarget.
        _thisUnitBase._effectManager.PlayEffect(_effectAttibute._finishEffectPrefab, transform.position, _effectAttibute._finishEffectEnd, _effectAttibute._finishAudioClip);
        _thisUnitBase.PopEffectObj(gameObject);
        MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }

    IEnumerator DelayExplosion()
    {
        if (_battleEnd)
        {
            yield return null;
        }

        yield return new WaitForSeconds(_effectAttibute._finishDelayStart);

        if (_target != null)
        {
            // A target deactivated during the delay takes no damage, but the object is still
            // popped and pooled below.
            if (_target.gameObject.activeSelf.Equals(true) && _attackType.Equals(0))
            {
                if (_isPlayerCheck)
                {
                    _target.SetDamage(_power, _effectAttibute, transform.position, Constant.ATTACK_DAMAGE_TYPE.NORMAL, 0, 1f, 2f, false, _critical, DAMAGE_ENUM.HERO, false);
                }
                else
                {
                    // Enemy shots double power on a critical, so 50 becomes 100. Player shots pass
                    // _power unchanged and only flag the critical.
                    _target.SetDamage((_critical ? (_power * 2f) : (_power)), _effectAttibute, transform.position, Constant.ATTACK_DAMAGE_TYPE.NORMAL, 0, 1f, 2f, false, _critical, DAMAGE_ENUM.ENEMY, false);
                }
            }
        }
        _thisUnitBase.PopEffectObj(gameObject);
        MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        // && binds tighter than ||, so this means a player shot touching the Enemy layer or an
        // enemy shot touching the Player layer.
        if (_isPlayerCheck && col.gameObject.layer == LayerMask.NameToLayer("Enemy") || !_isPlayerCheck && col.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            if (col.GetComponent<UnitBase>() != null)
            {
                // Contact damage uses type NONE with no critical. RadialAttack then ends the shot
                // at the first qualifying contact.
                col.GetComponent<UnitBase>().SetDamage(_power, _effectAttibute, transform.position, Constant.ATTACK_DAMAGE_TYPE.NONE, 0, 1f, 2f, false, false, DAMAGE_ENUM.P1, false);
                RadialAttack();
            }
        }
    }

    /// <summary>
    /// For the radial destroy types, adds a trigger collider and aims _forward _firingMaxDis units
    /// ahead. It then turns the flight distance into _speed.
    /// </summary>
    void SetDestroyType(SkillAttribute skillAttribute, EffectAttribute effectAttibute)
    {
        switch (skillAttribute._destroyType)
        {
        case Constant.SKILL_DESTROY_TYPE.TARGET_OVER:
            break;
        case Constant.SKILL_DESTROY_TYPE.FOURCE_END:
            break;
        case Constant.SKILL_DESTROY_TYPE.RADIAL_END:
            SetCollider();
            // _forward lies 40 units along the facing set by radialTheta: from (0,0,0) facing +z
            // it is (0,0,40).
            _forward = transform.position + transform.forward.normalized * _firingMaxDis;
            _isUnlimited = true;
            break;
        case Constant.SKILL_DESTROY_TYPE.RADIAL_DISTANCE_END:
            SetCollider();
            _forward = transform.position + transform.forward.normalized * _firingMaxDis;
            _isUnlimited = false;
            break;
        case Constant.SKILL_DESTROY_TYPE.RADIAL_CALL:
            SetCollider();
            _forward = transform.position + transform.forward.normalized * _firingMaxDis;
            _isUnlimited = true;
            break;
        case Constant.SKILL_DESTROY_TYPE.RADIAL_BELOW:
            SetCollider();
            _forward = transform.position + transform.forward.normalized * _firingMaxDis;
            _isUnlimited = true;
            break;
        default:
            break;
        }

        // Curved shots always measure to the aim point. Straight ones measure to _forward unless
        // the skill ends at its target.
        if (Singleton<StrChangeData.EffectDataTrans>.Instance.MoveTypeEnumToStr(effectAttibute._firingMovingType) == MOVE_TYPE.CURVE)
        {
            dis = Vector3.Distance(transform.position, _endTarget);
        }
        else
        {
            if (skillAttribute._destroyType.Equals(Constant.SKILL_DESTROY_TYPE.TARGET_OVER))
            {
                dis = Vector3.Distance(transform.position, _endTarget);
            }
            else
            {
                dis = Vector3.Distance(transform.position, _forward);
            }
        }

        // Distance as a percentage of _rangeDis: 20 units gives 200.
        _perTargetDis = dis / _rangeDis * 100f;
        // This simplifies to _rangeDis / (dis * _firingEffectSpeed). With dis 20 and a speed value
        // of 1, _speed is 0.5 and the flight lasts 2 seconds.
        _speed = 1f / effectAttibute._firingEffectSpeed * (100f / _perTargetDis);
    }

    void SetCollider()
    {
        // A newly added collider is made a trigger; an existing one is re-enabled after
        // RadialAttack turned it off.
        if (gameObject.GetComponent<SphereCollider>() == null)
        {
            gameObject.AddComponent<SphereCollider>();
            gameObject.GetComponent<SphereCollider>().isTrigger = true;
        }
        else
        {
            gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        gameObject.GetComponent<SphereCollider>().radius = 1f;
    }

    /// <summary>
    /// The archer version of SetDestroyType's speed step: radial shots measure 40 units along the
    /// facing, and all others measure to _endTarget.
    /// </summary>
    void AttackArcher(EffectAttribute effectAttibute)
    {
        if (Singleton<StrChangeData.EffectDataTrans>.Instance.MoveTypeEnumToStr(effectAttibute._firingMovingType) == MOVE_TYPE.RADIAL)
        {
            _forward = transform.position + transform.forward.normalized * _firingMaxDis;
            dis = Vector3.Distance(transform.position, _forward);
        }
        else
        {
            dis = Vector3.Distance(transform.position, _endTarget);
        }

        _perTargetDis = dis / _rangeDis * 100f;
        _speed = 1f / effectAttibute._firingEffectSpeed * (100f / _perTargetDis);
    }

    void SetShot(EffectAttribute effectAttibute, float hitPosY)
    {
        // The motion flags are reset first because the pooled object may carry values from its
        // last shot.
        _isFallMasic = false;
        _isRadial = false;

        if (Singleton<StrChangeData.EffectDataTrans>.Instance.MoveTypeEnumToStr(effectAttibute._firingMovingType).Equals(MOVE_TYPE.STRAIT))
        {
            SetCollider();
            _node = new Vector3[2];
            _node[0] = transform.position;
            // The end node takes the target's x and z but the caller's hitPosY, so the shot lands
            // at hit height rather than at the target's own y.
            _node[1] = new Vector3(_endTarget.x, hitPosY, _endTarget.z);

            if (Singleton<StrChangeData.EffectDataTrans>.Instance.VelocutyTypeEnumToStr(effectAttibute._firingVelocityType).Equals(VELOCITY_TYPE.UNIFORM_TYPE))
            {
                _isLinear = true;
            }
            else
            {
                _isLinear = false;
            }
        }
        else if (Singleton<StrChangeData.EffectDataTrans>.Instance.MoveTypeEnumToStr(effectAttibute._firingMovingType).Equals(MOVE_TYPE.CURVE))
        {
            SetCollider();
            _node = new Vector3[3];
            _node[0] = transform.position;
            // The middle control node sits halfway across the ground at _firingHighPosY, which
            // makes the arc: from (0,0,0) to (10,y,4) it is (5,H,2).
            _node[1] = new Vector3((transform.position.x + _endTarget.x) / 2f, effectAttibute._firingHighPosY, (transform.position.z + _endTarget.z) / 2f);
            _node[2] = new Vector3(_endTarget.x, hitPosY, _endTarget.z);
            _isStart = true;
            _time = 0f;
            if (Singleton<StrChangeData.EffectDataTrans>.Instance.VelocutyTypeEnumToStr(effectAttibute._firingVelocityType).Equals(VELOCITY_TYPE.UNIFORM_TYPE))
            {
                _isLinear = true;
            }
            else
            {
                _isLinear = false;
            }
        }
        else if (Singleton<StrChangeData.EffectDataTrans>.Instance.MoveTypeEnumToStr(effectAttibute._firingMovingType).Equals(MOVE_TYPE.RADIAL))
        {
            SetCollider();
            _node = new Vector3[2];
            _node[0] = transform.position;
            // Radial shots fly to _forward at height 1, and on arrival they run RadialAttack
            // instead of delayed damage.
            _node[1] = new Vector3(_forward.x, 1f, _forward.z);

            _isRadial = true;

            if (Singleton<StrChangeData.EffectDataTrans>.Instance.VelocutyTypeEnumToStr(effectAttibute._firingVelocityType) == VELOCITY_TYPE.UNIFORM_TYPE)
            {
                _isLinear = true;
            }
            else
            {
                _isLinear = false;
            }
        }
        else
        {
            // Any other move type has no path: the object is placed at the target, and Update's
            // fall branch calls Attack after one flight duration.
            _isFallMasic = true;
            transform.localPosition = new Vector3(_endTarget.x, hitPosY, _endTarget.z);
        }
    }

    public void StopEffect()
    {
        // Stopping coroutines cancels a pending DelayExplosion, so no damage lands and its pop
        // never runs. The object goes straight back to the pool.
        _battleEnd = true;
        StopAllCoroutines();
        MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }

    /// <summary>
    /// Collects opposing units around a point: a ray for an angle near 0, a full sphere for 359 or
    /// more, and a cone otherwise.
    /// </summary>
    public List<UnitBase> GetRoundTargetDamage(bool isPlayer, Vector3 position, Vector3 direction, float angle, float radius)
    {
        List<UnitBase> targetList = new List<UnitBase>();

        if (angle <= 0.01f)
        {
            // The mask holds the one layer opposite isPlayer, and every hit along the ray up to
            // radius is kept.
            RaycastHit[] hitList = Physics.RaycastAll(position, direction, radius, 1 << (isPlayer == true ? LayerMask.NameToLayer("Enemy") : LayerMask.NameToLayer("Player")));
            for (int i = 0, max = hitList.Length; i < max; ++i)
            {
                // GetComponent returns null for a collider without UnitBase, and that null is
                // still added.
                targetList.Add(hitList[i].collider.GetComponent<UnitBase>());
            }
        }
        else if (angle >= 359f)
        {
            Collider[] hitList = Physics.OverlapSphere(position, radius, 1 << (isPlayer == true ? LayerMask.NameToLayer("Enemy") : LayerMask.NameToLayer("Player")));
            for (int i = 0, max = hitList.Length; i < max; ++i)
            {
                targetList.Add(hitList[i].GetComponent<UnitBase>());
            }
        }
        else
        {
            Collider[] hitList = Physics.OverlapSphere(position, radius, 1 << (isPlayer == true ? LayerMask.NameToLayer("Enemy") : LayerMask.NameToLayer("Player")));
            for (int i = 0, max = hitList.Length; i < max; ++i)
            {
                Vector3 temp = hitList[i].transform.position - position;
                // The test allows half the angle plus 5 degrees, so an angle of 60 accepts units
                // within 35 degrees of direction. It measures to each collider's transform
                // position.
                if (Vector3.Angle(temp, direction) < ((angle * 0.5f) + 5f))
                {
                    targetList.Add(hitList[i].GetComponent<UnitBase>());
                }
            }

        }
        return targetList;
    }
}

using MarchingBytes;
using UnityEngine;

/// <summary>
/// 유닛의 이펙트/투사체를 풀에서 꺼내 놓고 시작시킨 뒤 소리를 낸다. 이름이 비었거나 "null" 이면 아무것도 하지 않는다.
/// </summary>
public class EffectManager
{
	/// <summary>
	/// 맞은 유닛에 붙는 이펙트 (target 의 Hit 목록에 든다).
	/// </summary>
	public void PlayEffect(string prefab, UnitBase target, float time, UnitBase owner, string audio)
	{
		if (target == null)
		{
			return;
		}
		Transform pos = target._damagePosition != null ? target._damagePosition : target.transform;
		GameObject go = Spawn(prefab, pos.position, Quaternion.identity, audio);
		if (go != null)
		{
			go.transform.SetParent(target.transform);
			PlayOneEffect effect = go.GetComponent<PlayOneEffect>();
			if (effect != null)
			{
				effect.HitPlay(time, target);
			}
		}
	}

	/// <summary>
	/// 제자리 이펙트. owner 가 있으면 owner 의 목록에 든다.
	/// </summary>
	public void PlayEffect(string prefab, Vector3 pos, float time, UnitBase owner, string audio)
	{
		GameObject go = Spawn(prefab, pos, Quaternion.identity, audio);
		if (go != null && go.GetComponent<PlayOneEffect>() != null)
		{
			go.GetComponent<PlayOneEffect>().Play(time, owner);
		}
	}

	public void PlayEffect(string prefab, Vector3 pos, float time, string audio)
	{
		GameObject go = Spawn(prefab, pos, Quaternion.identity, audio);
		if (go != null && go.GetComponent<PlayOneEffect>() != null)
		{
			go.GetComponent<PlayOneEffect>().Play(time);
		}
	}

	/// <summary>
	/// 일반 공격 투사체 (궁수, 원거리 적).
	/// </summary>
	public void PlayEffect(string prefab, Vector3 pos, UnitBase target, Vector3 targetPos, UnitAttribute attr, EffectAttribute eff, float hitPosY, Vector3 euler, UnitBase owner, string audio)
	{
		GameObject go = Spawn(prefab, pos, Quaternion.Euler(euler), audio);
		if (go != null && go.GetComponent<ArrowController>() != null)
		{
			go.GetComponent<ArrowController>().Init(target, attr, targetPos, eff, hitPosY, euler, owner);
		}
	}

	/// <summary>
	/// 스킬 투사체 (직선, 방사, 집중).
	/// </summary>
	public void PlayEffect(string prefab, Vector3 pos, UnitBase target, Vector3 targetPos, UnitAttribute attr, EffectAttribute eff, float hitPosY, Vector3 euler, SkillAttribute skill, GameObject owner, string audio)
	{
		GameObject go = Spawn(prefab, pos, Quaternion.Euler(euler), audio);
		if (go != null && go.GetComponent<ArrowController>() != null)
		{
			go.GetComponent<ArrowController>().Init(target, attr, targetPos, eff, hitPosY, euler, skill, owner.GetComponent<UnitBase>());
		}
	}

	/// <summary>
	/// parent 에 붙어 따라다니는 이펙트.
	/// </summary>
	public void InObjAttackEffect(string prefab, Transform parent, float time, UnitBase owner, string audio)
	{
		GameObject go = Spawn(prefab, parent.position, parent.rotation, audio);
		if (go != null)
		{
			go.transform.SetParent(parent);
			if (go.GetComponent<PlayOneEffect>() != null)
			{
				go.GetComponent<PlayOneEffect>().Play(time, owner);
			}
		}
	}

	/// <summary>
	/// 지속 범위 공격: owner 스킬의 _range 반경에 _damageTerm 마다 time 초 동안 피해를 준다.
	/// </summary>
	public void DurationEffect(string prefab, Vector3 pos, float time, UnitBase owner, string audio)
	{
		GameObject go = Spawn(prefab, pos, Quaternion.identity, audio);
		DurationDamage area = go != null ? go.GetComponent<DurationDamage>() : null;
		if (area != null)
		{
			area.Init(owner._skillAttribute._range, owner._skillAttribute._damageTerm, time, owner);
			area.Play(time, owner);
		}
	}

	public void DurationEffect(string prefab, UnitBase target, float time, UnitBase owner, string audio)
	{
		DurationEffect(prefab, target != null ? target.transform.position : owner.transform.position, time, owner, audio);
	}

	GameObject Spawn(string prefab, Vector3 pos, Quaternion rot, string audio)
	{
		if (!string.IsNullOrEmpty(audio) && audio != "null" && SoundManager.Instance != null)
		{
			SoundManager.Instance.PlayEffectSound(audio);
		}
		if (string.IsNullOrEmpty(prefab) || prefab == "null" || EasyObjectPool.instance == null)
		{
			return null;
		}
		return EasyObjectPool.instance.GetObjectFromPool(prefab, pos, rot);
	}
}

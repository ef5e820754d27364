/*
 * Plays every child particle system of a pooled effect for a set time, then stops them, moves the
 * object under the pool and returns it. Each Play variant starts one timer coroutine kept in
 * _stopTimer, so a replay cancels the earlier timer. The unit-bound variants keep the unit's
 * normal or hit effect list in step, pushing on play and popping when the timer ends. StopEffect
 * and AllStop end the effect at once.
 */
using UnityEngine;
using System.Collections;

public class PlayOneEffect : MarchingBytes.PoolObject
{
    private ParticleSystem[] _particleSystem;
    private UnitBase _unitBase;
    private IEnumerator _stopTimer;

    protected virtual void Start()
    {
        // Caches the child particle systems once; every Play and stop method iterates this array.
        _particleSystem = transform.GetComponentsInChildren<ParticleSystem>();
    }

    protected virtual void OnEnable()
    {
        // OnEnable runs before Start, so this fills the cache when Play is called right after the
        // first activation.
        if (_particleSystem == null)
        {
            _particleSystem = transform.GetComponentsInChildren<ParticleSystem>();
        }
    }

    public virtual void Play(float time)
    {
        // The earlier timer, if still running, is stopped so it cannot return the object early.
        if (_stopTimer != null) StopCoroutine(_stopTimer);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Play();
        }
        // Keeping the enumerator lets a later call stop exactly this timer. Play(2) followed by
        // Play(3) one second later returns the object at 4 seconds.
        _stopTimer = StopEffectCoroutine(time);
        StartCoroutine(_stopTimer);
    }

    protected virtual IEnumerator StopEffectCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            if (_particleSystem[i].GetComponent<ParticleSystem>() != null)
            {
                _particleSystem[i].Stop();
            }
        }
        transform.SetParent(MarchingBytes.EasyObjectPool.instance.gameObject.transform);
        MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }
    
    public virtual void PlayNoParent(float time)
    {
        if (_stopTimer != null) StopCoroutine(_stopTimer);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Play();
        }
        _stopTimer = StopNoParentCoroutine(time);
        StartCoroutine(_stopTimer);
    }

    /// <summary>
    /// The unit is told about this effect so it can track it; the matching PopEffectObj runs when
    /// the timer ends. An earlier timer still running is stopped and its unit's entry popped here.
    /// </summary>
    public virtual void Play(float time, UnitBase unitBase)
    {
        if (_unitBase != null) _unitBase.PopEffectObj(gameObject);
        _unitBase = unitBase;
        _unitBase.PushEffectObj(gameObject);
        if (_stopTimer != null) StopCoroutine(_stopTimer);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Play();
        }
        _stopTimer = StopAndPopEffectCoroutine(time);
        StartCoroutine(_stopTimer);
    }
    
    protected virtual IEnumerator StopAndPopEffectCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Stop();
        }
        // Pops from the unit set by the latest Play call, matching its push.
        _unitBase.PopEffectObj(gameObject);
        transform.SetParent(MarchingBytes.EasyObjectPool.instance.gameObject.transform);
        MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }
    
    protected virtual IEnumerator StopNoParentCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Stop();
        }
        transform.SetParent(MarchingBytes.EasyObjectPool.instance.gameObject.transform);
        MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }
    
    public virtual void HitPlay(float time, UnitBase unitBase)
    {
        // Same pairing as Play with a unit, but on the unit's hit effect list.
        if (_unitBase != null) _unitBase.HitPopEffectObj(gameObject);
        _unitBase = unitBase;
        _unitBase.HitPushEffectObj(gameObject);
        if (_stopTimer != null) StopCoroutine(_stopTimer);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Play();
        }
        _stopTimer = StopHitEffectCoroutine(time);
        StartCoroutine(_stopTimer);
    }
    
    protected virtual IEnumerator StopHitEffectCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Stop();
        }
        _unitBase.HitPopEffectObj(gameObject);
        transform.SetParent(MarchingBytes.EasyObjectPool.instance.gameObject.transform);
        MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }
    
    public virtual void StopEffect()
    {
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Stop();
        }
        transform.SetParent(MarchingBytes.EasyObjectPool.instance.gameObject.transform);
        // Returns to the pool only while the object is active.
        if(gameObject.activeSelf)
        {
            MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
        }
        StopCoroutine("StopAndPopEffectCoroutine");
    }

    public virtual void AllStop()
    {
        for (int i = 0, max = _particleSystem.Length; i < max; ++i)
        {
            _particleSystem[i].Stop();
        }
        transform.SetParent(MarchingBytes.EasyObjectPool.instance.gameObject.transform);
        if(gameObject.activeSelf)
        {
            MarchingBytes.EasyObjectPool.instance.ReturnObjectToPool(gameObject);
        }
        // Stopping every coroutine also cancels the pending timer, so it cannot later pop or
        // return the object a second time.
        StopAllCoroutines();
    }
}

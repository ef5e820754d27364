/*
 * Runs a pooled coin through scatter, flight and collection. Init puts it at a spawn point and
 * Update lerps it to a random nearby point over 0.4 seconds; a callback scheduled for the same 0.4
 * seconds enables the collider and tweens the coin to a fixed position, where it goes back to
 * EasyObjectPool and, when final is true, credits gold and plays the coin sound. DroppedItem
 * starts the same flight but always credits gold. touched and _flowTime are reset before pooling
 * so a reused coin starts fresh.
 */
using MarchingBytes;
using System;
using System.Collections;
using UnityEngine;

public class Item : MonoBehaviour
{
    private double _value;

    private Collider _collider;

    private Animator _anm;

    private bool touched;

    private float _flowTime;

    private Vector3 startPosition;

    private Vector3 _targetPosition = Vector3.zero;

    private UIIngamePanel _inGamePanel;

    private GameObject _coinLabel;

    private Transform _myTrasform;

    private Camera cam;

    private void OnEnable()
    {
        // Lookups run only while still unset, so re-enabling a pooled coin does not repeat them;
        // the camera is taken as the first child of the panel's parent.
        if (this._inGamePanel == null)
        {
            this._inGamePanel = GameObject.Find("IngamePanel").GetComponent<UIIngamePanel>();
        }
        if (this._coinLabel == null)
        {
            this._coinLabel = (Resources.Load("Prefabs/UI/CoinLabel") as GameObject);
        }
        if (this.cam == null)
        {
            this.cam = this._inGamePanel.transform.parent.GetChild(0).GetComponent<Camera>();
        }
    }

    public void Init(Vector3 position, double value, bool final = false)
    {
        EffectScale effectScale = base.GetComponent<EffectScale>();
        if (effectScale != null)
        {
            UnityEngine.Object.Destroy(effectScale);
        }
        this.startPosition = position;
        this._collider = base.GetComponent<Collider>();
        this._anm = base.GetComponent<Animator>();
        // The collider stays off during the scatter and is enabled by the delayed callback.
        this._collider.enabled = false;
        this._flowTime = 0f;
        this._value = value;
        this.touched = false;
        this._anm.SetTrigger(Constant.Constant._coin1code);
        // Offsets are x in -15..15 and z in -5..15 with y unchanged, so the spread is biased
        // toward +z.
        this._targetPosition = position + new Vector3(UnityEngine.Random.Range(-15f, 15f), 0f, UnityEngine.Random.Range(-5f, 15f));
        this._myTrasform = base.GetComponent<Transform>();
        this._myTrasform.position = this.startPosition;
        // The 0.4 second delay matches the scatter time in Update, so the flight starts where the
        // scatter ends.
        MonoSingleton<awsScr>.Instance.delayFunc(0.4f, delegate
        {
            this._collider.enabled = true;
            // When touched is true the callback only enables the collider and leaves the coin
            // where it is.
            if (this.touched.Equals(true))
            {
                return;
            }
            this._anm.SetTrigger(Constant.Constant._coin2code);
            TweenPosition tweenPosition = base.gameObject.GetComponent<TweenPosition>();
            // A random 0.1 to 0.5 second start staggers coins from the same drop.
            tweenPosition.delay = UnityEngine.Random.Range(0.1f, 0.5f);
            tweenPosition.duration = 1f;
            tweenPosition.from = base.transform.localPosition;
            tweenPosition.to = new Vector3(39.11f, 16f, 24.13f);
            // Resetting before enabling makes a pooled tween restart from the new from value
            // instead of its last state.
            tweenPosition.ResetToBeginning();
            tweenPosition.enabled = true;
            tweenPosition.SetOnFinished(delegate
            {
                this.touched = false;
                this._flowTime = 0f;
                this._myTrasform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1.5f);
                EasyObjectPool.instance.ReturnObjectToPool(base.gameObject);
                // final is captured by the closure; gold is credited after the coin is already
                // back in the pool.
                if (final)
                {
                    MonoSingleton<UserDataManager>.Instance.addGold(this._value, true, 0, 0.0, false);
                    MonoSingleton<SoundManager>.Instance.PlaySystemSound(MonoSingleton<SoundManager>.Instance._soundList._clickCoin);
                }
            });
        });
    }

    private void Update()
    {
        // _flowTime keeps growing; past 0.4 the lerp stops and the tween owns the position.
        this._flowTime += Time.deltaTime;
        if (this._flowTime <= 0.4f)
        {
            // The time is taken over the 0.4s, so the scatter reaches the target as it ends.
            this._myTrasform.position = Vector3.Lerp(this.startPosition, this._targetPosition, Mathf.Clamp01(this._flowTime / 0.4f));
        }
    }

    /// <summary>
    /// Repeats the flight from the Init callback, but its finish always credits _value as gold and
    /// plays the coin sound.
    /// </summary>
    public void DroppedItem()
    {
        this._collider.enabled = true;
        if (this.touched.Equals(true))
        {
            return;
        }
        this._anm.SetTrigger(Constant.Constant._coin2code);
        TweenPosition tweenPosition = base.gameObject.GetComponent<TweenPosition>();
        tweenPosition.delay = UnityEngine.Random.Range(0.1f, 0.5f);
        tweenPosition.duration = 1f;
        tweenPosition.from = base.transform.localPosition;
        tweenPosition.to = new Vector3(39.11f, 16f, 24.13f);
        tweenPosition.ResetToBeginning();
        tweenPosition.enabled = true;
        tweenPosition.SetOnFinished(delegate
        {
            this.touched = false;
            this._flowTime = 0f;
            this._myTrasform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1.5f);
            EasyObjectPool.instance.ReturnObjectToPool(base.gameObject);
            MonoSingleton<UserDataManager>.Instance.addGold(this._value, true, 0, 0.0, false);
            MonoSingleton<SoundManager>.Instance.PlaySystemSound(MonoSingleton<SoundManager>.Instance._soundList._clickCoin);
        });
    }

    private IEnumerator ItemEnable()
    {
        // After one second the animator gets the third coin trigger.
        yield return new WaitForSeconds(1f);
        this._anm.SetTrigger(Constant.Constant._coin3code);
        yield break;
    }

    private void ReturnObject()
    {
        // Same reset as the tween finish callbacks, without crediting gold.
        this.touched = false;
        this._flowTime = 0f;
        this._myTrasform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1.5f);
        EasyObjectPool.instance.ReturnObjectToPool(base.gameObject);
    }

    private void CreateTextLabel()
    {
        // Creates a new label on each call, parented under the UIManager object, and hands it the
        // coin value, this coin and 1.5.
        GameObject label = UnityEngine.Object.Instantiate<GameObject>(this._coinLabel);
        label.transform.SetParent(MonoSingleton<UIManager>.Instance.transform);
        label.GetComponent<TestLabel>().SetCoinLabel(this._value, base.gameObject, 1.5f);
    }
}

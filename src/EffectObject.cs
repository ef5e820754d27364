/*
 * Moves a spawned effect toward a target and then destroys it. The nine-argument Init chooses by
 * MOVE_TYPE: FORWARD and RADIAL hand the flight to iTween.MoveTo, whose completion calls
 * DestroyEffect; CURVE builds a three-point path that Update walks each frame; NONE copies the
 * unit's rotation and destroys after speed seconds. The shorter Init overloads only schedule
 * destruction. Init writes _node, _time, _speed, _isCurveShot and _isLinear, and Update reads
 * them, so a curve moves only after Init has run.
 */
using System;
using UnityEngine;

public class EffectObject : MonoBehaviour
{
    private float _expDelay;

    private Vector3[] _node;

    private float _speed;

    private float _time;

    private bool _isCurveShot;

    private bool _isLinear;

    public void Init(float destroyTime, float speed)
    {
        // A zero time schedules nothing, so the object lives until something else destroys it.
        if (destroyTime != 0f)
        {
            UnityEngine.Object.Destroy(base.gameObject, destroyTime);
        }
    }

    public void Init(float destroyTime)
    {
        if (destroyTime != 0f)
        {
            UnityEngine.Object.Destroy(base.gameObject, destroyTime);
        }
    }

    private void Update()
    {
        // Both walkers do nothing unless _isCurveShot is set, which only the CURVE branch of Init
        // does, so for other move types Update is idle.
        if (this._isLinear)
        {
            this.LinearCurve();
        }
        else
        {
            this.EaseInQuadCurve();
        }
    }

    /// <summary>
    /// Returns start + (end - start) * value squared; with 0 and 1, value 0.5 gives 0.25, so the
    /// object covers a quarter of the path in half the time and speeds up toward the end.
    /// </summary>
    private float easeInQuad(float start, float end, float value)
    {
        end -= start;
        return end * value * value + start;
    }

    public void Init(GameObject myUnit, Transform shotPos, Vector3 endPos, float speed, float posY, float expDelay, VELOCITY_TYPE velocityType, MOVE_TYPE moveType, float hitPosY)
    {
        this._expDelay = expDelay;
        // speed is a duration in seconds: iTween gets it as time, and the curve walkers add
        // deltaTime times this reciprocal, so _time reaches 1 after speed seconds. Example: speed
        // 2 gives 0.5 per second. A zero speed makes this infinite under float division, so the
        // first curve frame overshoots 1 and destroys the object.
        this._speed = 1f / speed;
        if (moveType == MOVE_TYPE.FORWARD)
        {
            if (velocityType == VELOCITY_TYPE.CONSTANT)
            {
                // The target height is hitPosY, not endPos.y; the object turns along its path and
                // toward endPos, and iTween calls DestroyEffect on this object when it arrives.
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
                {
                    "x",
                    endPos.x,
                    "y",
                    hitPosY,
                    "z",
                    endPos.z,
                    "orienttopath",
                    true,
                    "time",
                    speed,
                    "delay",
                    0,
                    "easetype",
                    iTween.EaseType.linear,
                    "looktarget",
                    endPos,
                    "looktime",
                    0.1f,
                    "oncomplete",
                    "DestroyEffect",
                    "oncompletetarget",
                    base.gameObject
                }));
                return;
            }
            // Any velocity type other than CONSTANT starts slow and accelerates with easeInQuad.
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "x",
                endPos.x,
                "y",
                hitPosY,
                "z",
                endPos.z,
                "orienttopath",
                true,
                "time",
                speed,
                "delay",
                0,
                "easetype",
                iTween.EaseType.easeInQuad,
                "looktarget",
                endPos,
                "looktime",
                0.1f,
                "oncomplete",
                "DestroyEffect",
                "oncompletetarget",
                base.gameObject
            }));
        }
        else if (moveType == MOVE_TYPE.CURVE)
        {
            this._node = new Vector3[3];
            this._node[0] = shotPos.position;
            // The middle node sits halfway between start and end in x and z at height posY, which
            // sets how high the curve goes.
            this._node[1] = new Vector3((shotPos.position.x + endPos.x) / 2f, posY, (shotPos.position.z + endPos.z) / 2f);
            this._node[2] = new Vector3(endPos.x, hitPosY, endPos.z);
            this._isCurveShot = true;
            // Reset so the walk starts at the first node.
            this._time = 0f;
            if (velocityType == VELOCITY_TYPE.CONSTANT)
            {
                this._isLinear = true;
                return;
            }
            this._isLinear = false;
        }
        else if (moveType == MOVE_TYPE.RADIAL)
        {
            // Same moves as FORWARD but without orienttopath or looktarget, so the object keeps
            // its rotation while flying.
            if (velocityType == VELOCITY_TYPE.CONSTANT)
            {
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
                {
                    "x",
                    endPos.x,
                    "y",
                    hitPosY,
                    "z",
                    endPos.z,
                    "time",
                    speed,
                    "delay",
                    0,
                    "easetype",
                    iTween.EaseType.linear,
                    "oncomplete",
                    "DestroyEffect",
                    "oncompletetarget",
                    base.gameObject
                }));
                return;
            }
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "x",
                endPos.x,
                "y",
                hitPosY,
                "z",
                endPos.z,
                "time",
                speed,
                "delay",
                0,
                "easetype",
                iTween.EaseType.easeInQuad,
                "oncomplete",
                "DestroyEffect",
                "oncompletetarget",
                base.gameObject
            }));
        }
        else if (moveType == MOVE_TYPE.NONE)
        {
            // No movement: the effect faces the same way as the unit and speed is used as its
            // lifetime.
            base.transform.eulerAngles = myUnit.transform.eulerAngles;
            UnityEngine.Object.Destroy(base.gameObject, speed);
        }
    }

    private void DestroyEffect()
    {
        // Destruction waits _expDelay seconds after iTween reports arrival.
        UnityEngine.Object.Destroy(base.gameObject, this._expDelay);
    }

    private void NextNode()
    {
    }

    private void LinearCurve()
    {
        if (this._isCurveShot && this._time < 1f)
        {
            this._time += Time.deltaTime * this._speed;
            // Looking at a point 0.01 further along the path makes the object face its direction
            // of travel.
            base.transform.LookAt(iTween.PointOnPath(this._node, this._time + 0.01f));
            iTween.PutOnPath(base.gameObject, this._node, this._time);
            // _time passes 1 by up to one frame's step; the path is then cleared and the object
            // destroyed at once, without _expDelay.
            if (this._time > 1f)
            {
                this._isCurveShot = false;
                this._node = null;
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }

    private void EaseInQuadCurve()
    {
        if (this._isCurveShot && this._time < 1f)
        {
            this._time += Time.deltaTime * this._speed;
            // The facing point uses raw _time while the position below uses the eased value, so
            // the object looks ahead of where it stands during the flight.
            base.transform.LookAt(iTween.PointOnPath(this._node, this._time + 0.01f));
            iTween.PutOnPath(base.gameObject, this._node, this.easeInQuad(0f, 1f, this._time));
            if (this._time > 1f)
            {
                this._isCurveShot = false;
                this._node = null;
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }

    private void LinearStrait()
    {
    }
}

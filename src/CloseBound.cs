/*
 * Keeps a sphere at a position and checks whether any unit of the opposing side lies inside it.
 * Init sizes the sphere (5 for ARCHER and GUNNER, otherwise the given radius) and records the side
 * and index. SetPosition moves the sphere and runs a physics query with the stored radius.
 */
using UnityEngine;

public class CloseBound : MonoBehaviour {

    UnitBase _hostBase;
    float _radius;
    bool _unitArrived = false;
    public Collider[] rangeOfEnemy = null;
    public bool _isPlayer { get; private set; }
    public int _index { get; private set; }
    
    public void Init(UnitBase unit, float colliderRadius, bool isPlayer, int index)
    {
        transform.localPosition = unit.transform.position;
        if (unit._attribute._class == Constant.UNIT_KIND.ARCHER || unit._attribute._class == Constant.UNIT_KIND.GUNNER)
        {
            GetComponent<SphereCollider>().radius = 5;
            _radius = 5;
        }
        else
        {
            GetComponent<SphereCollider>().radius = colliderRadius;
            _radius = colliderRadius;
        }
        
        _isPlayer = isPlayer;
        _index = index;
        _hostBase = unit;
    }

    /// <summary>
    /// Player bounds search the Enemy layer and also keep those hits in rangeOfEnemy; other bounds
    /// search the Player layer. _unitArrived becomes true only when at least one collider overlaps.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        _unitArrived = false;
        Collider[] colliders = null;
        transform.position = position;
        if (_isPlayer)
        {
            rangeOfEnemy = Physics.OverlapSphere(position, _radius, 1 << LayerMask.NameToLayer("Enemy"));

            colliders = Physics.OverlapSphere(position, _radius, 1 << LayerMask.NameToLayer("Enemy"));
        }
        else
        {
            colliders = Physics.OverlapSphere(position, _radius, 1 << LayerMask.NameToLayer("Player"));
        }

        if (colliders != null && colliders.Length > 0)
        {
            _unitArrived = true;
        }
    }
}

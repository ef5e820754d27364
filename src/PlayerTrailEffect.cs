/*
 * Manages a weapon trail and an optional aura found anywhere under this object. Start looks both
 * up by depth-first name search and hides the trail. StartTrail restarts the trail, EndTrail hides
 * it, and SetParticleCount caps the aura's particle count when an aura exists.
 */
using UnityEngine;

public class PlayerTrailEffect : MonoBehaviour {
	UnitBase _unitBase;
	GameObject _weaponTrail;
	ParticleSystem _fxAura;

	// Use this for initialization
	void Start () {
		_unitBase = GetComponent<UnitBase>();
		_weaponTrail = FindTransform (transform, "Effect_Weapon").gameObject;
		if (FindTransform (transform, "Fx_Aura") != null) {
			_fxAura = FindTransform (transform, "Fx_Aura").gameObject.GetComponent<ParticleSystem>();
		}
		_weaponTrail.SetActive (false);
	}

	public void SetParticleCount(int count) {
		if (_fxAura != null) {
			_fxAura.maxParticles = count;
		}
	}
	
	public void StartTrail() {
		if (_weaponTrail != null) {
			// Turning it off first restarts the trail when it is already showing.
			if (_weaponTrail.activeSelf) {
				_weaponTrail.SetActive (false);
			}
			_weaponTrail.SetActive (true);
		}		
	}

	public void EndTrail() {
		if (_weaponTrail != null) {
			_weaponTrail.SetActive (false);
		}
	}

	/// <summary>
	/// Checks direct children first, then recurses into each child in order, returning the first
	/// match or null.
	/// </summary>
	public Transform FindTransform( Transform parent, string name ) {
		Transform child = parent.FindChild( name );
		if( child != null ) return child;
		int count = parent.childCount;
		for( int n = 0; n < count; ++n ) {
			child = FindTransform( parent.GetChild(n), name );
			if( child != null ) return child;
		}
		return null;
	}
}

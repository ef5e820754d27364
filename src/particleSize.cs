/*
 * At Start, multiplies each direct child's local scale and every ParticleSystem's start size in
 * this object's hierarchy by size, treating 0 as 1.
 */
using UnityEngine;

public class particleSize : MonoBehaviour {

	public float size;

	// Use this for initialization
	void Start () {

		initSize ();

	}

	void initSize()
	{
		if (size == 0) {
			size = 1.0f;
		}

		// Iterating a Transform visits immediate children only.
		foreach (Transform childT in this.transform) {
			childT.transform.localScale = new Vector3 (childT.transform.localScale.x * size, childT.transform.localScale.y * size, childT.transform.localScale.z * size);
		}

		foreach (ParticleSystem pss in this.GetComponentsInChildren<ParticleSystem>()) {			
			pss.startSize *= size;

		}

	}


	// Update is called once per frame
	void Update () {
	
	}
}

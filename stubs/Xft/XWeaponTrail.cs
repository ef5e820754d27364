// Stands in for X-WeaponTrail (namespace Xft) with the project's SetInit; the trail mesh itself is not drawn.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public void SetInit() { }
	}
}

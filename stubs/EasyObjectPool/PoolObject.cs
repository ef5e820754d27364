// Stands in for EasyObjectPool's PoolObject: marks an object as belonging to a named pool.
using UnityEngine;

namespace MarchingBytes
{
	public class PoolObject : MonoBehaviour
	{
		public string poolName;
		public bool isPooled;
	}
}

// Stands in for the EasyObjectPool add-on (MarchingBytes): named pools of inactive copies kept under the pool object.
using System.Collections.Generic;
using UnityEngine;

namespace MarchingBytes
{
	public class EasyObjectPool : MonoBehaviour
	{
		public static EasyObjectPool instance;

		class Pool
		{
			public string name;
			public GameObject prefab;
			public Stack<PoolObject> free = new Stack<PoolObject>();
		}

		Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();

		void Awake()
		{
			instance = this;
		}

		// A prefab loaded from Resources "Effects/<name>" or "<name>", pooled on demand.
		Pool GetPool(string poolName)
		{
			Pool pool;
			if (_pools.TryGetValue(poolName, out pool)) return pool;
			// Unity's EasyObjectPool only hands out pools listed in its inspector and filled in
			// Awake, while this stub builds a pool from Resources on first request and never caps
			// its size.
			GameObject prefab = Resources.Load<GameObject>("Effects/" + poolName);
			if (prefab == null) prefab = Resources.Load<GameObject>(poolName);
			if (prefab == null) return null;
			pool = new Pool { name = poolName, prefab = prefab };
			_pools[poolName] = pool;
			return pool;
		}

		PoolObject NewObject(Pool pool)
		{
			GameObject go = Instantiate(pool.prefab);
			go.name = pool.name;
			PoolObject po = go.GetComponent<PoolObject>();
			if (po == null) po = go.AddComponent<PoolObject>();
			po.poolName = pool.name;
			return po;
		}

		void Put(Pool pool, PoolObject po)
		{
			po.isPooled = true;
			po.gameObject.SetActive(false);
			po.transform.SetParent(transform);
			pool.free.Push(po);
		}

		public GameObject GetObjectFromPool(string poolName, Vector3 position, Quaternion rotation)
		{
			Pool pool = GetPool(poolName);
			if (pool == null) { Debug.LogError("Invalid pool name specified: " + poolName); return null; }
			PoolObject po = pool.free.Count > 0 ? pool.free.Pop() : NewObject(pool);
			po.isPooled = false;
			po.transform.position = position;
			po.transform.rotation = rotation;
			po.gameObject.SetActive(true);
			return po.gameObject;
		}

		public void ReturnObjectToPool(GameObject go)
		{
			PoolObject po = go.GetComponent<PoolObject>();
			Pool pool;
			if (po == null || !_pools.TryGetValue(po.poolName ?? "", out pool)) { Debug.LogWarning("Specified object is not a pooled instance: " + go.name); return; }
			if (!po.isPooled) Put(pool, po);
		}
	}
}

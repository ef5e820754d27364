// Stands in for the EasyObjectPool add-on (MarchingBytes): named pools of inactive copies kept under the pool object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MarchingBytes
{
	[Serializable]
	public class PoolInfo
	{
		public string poolName;
		public GameObject prefab;
		public int poolSize;
		public bool fixedSize;
	}

	public class EasyObjectPool : MonoBehaviour
	{
		public static EasyObjectPool instance;
		public PoolInfo[] poolInfo;

		class Pool
		{
			public PoolInfo info;
			public Stack<PoolObject> free = new Stack<PoolObject>();
		}

		Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();

		void Awake()
		{
			instance = this;
			if (poolInfo != null)
				foreach (PoolInfo info in poolInfo) GetPool(info.poolName);
		}

		// A name from poolInfo (also when set after Awake), else a prefab loaded from
		// Resources "Effects/<name>" or "<name>", pooled on demand.
		Pool GetPool(string poolName)
		{
			Pool pool;
			if (_pools.TryGetValue(poolName, out pool)) return pool;
			PoolInfo info = poolInfo == null ? null : Array.Find(poolInfo, p => p.poolName == poolName);
			if (info == null)
			{
				GameObject prefab = Resources.Load<GameObject>("Effects/" + poolName);
				if (prefab == null) prefab = Resources.Load<GameObject>(poolName);
				if (prefab == null) return null;
				info = new PoolInfo { poolName = poolName, prefab = prefab };
			}
			pool = new Pool { info = info };
			_pools[poolName] = pool;
			for (int i = 0; i < info.poolSize; i++) Put(pool, NewObject(info));
			return pool;
		}

		PoolObject NewObject(PoolInfo info)
		{
			GameObject go = Instantiate(info.prefab);
			go.name = info.poolName;
			PoolObject po = go.GetComponent<PoolObject>();
			if (po == null) po = go.AddComponent<PoolObject>();
			po.poolName = info.poolName;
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
			PoolObject po = null;
			if (pool.free.Count > 0) po = pool.free.Pop();
			else if (!pool.info.fixedSize) po = NewObject(pool.info);
			if (po == null) { Debug.LogWarning("No object available in pool: " + poolName); return null; }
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

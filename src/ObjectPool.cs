/*
 * Reuses GameObjects by name: GetObj hands back an inactive pooled object if one exists, otherwise
 * instantiates a prefab loaded once from the prefabs Resources folder and cached. RecycleObj
 * deactivates an object and files it under its name, which GetObj sets to objName so it returns to
 * the right list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
	// 存储对象池
	private Dictionary<string, List<GameObject>> pool;
	// 对象预制体对象池，防止每次实例化前去Resource文件夹中加载
	private Dictionary<string, GameObject> prefabs;
	// 对象引用
	private static ObjectPool instance;

	private ObjectPool()
	{
		pool = new Dictionary<string, List<GameObject>>();
		prefabs = new Dictionary<string, GameObject>();
	}

	public static ObjectPool GetInstance()
	{
		if (instance == null)
		{
			instance = new ObjectPool();
		}

		return instance;
	}

	public GameObject GetObj(string objName, Vector3 position, Quaternion quaternion)
	{
		GameObject obj = null;
		if (pool.ContainsKey(objName) && pool[objName].Count > 0)
		{
			obj = pool[objName][0];
			pool[objName].Remove(obj);
			obj.transform.position = position;
			obj.transform.rotation = quaternion;
			obj.SetActive(true);
			return obj;
		}

		GameObject prefab = null;
		if (prefabs.ContainsKey(objName))
		{
			prefab = prefabs[objName];
		}
		else
		{
			// Resource.Load 加载比较耗费 I/O
			prefab = Resources.Load<GameObject>(Constant.RES_PREFABS_PATH + "/" + objName);
			// The prefab is cached even if the load returned null, so a missing prefab name is not
			// reloaded on later calls.
			prefabs.Add(objName, prefab);
		}

		obj = MonoBehaviour.Instantiate(prefab);
		obj.transform.position = position;
		obj.transform.rotation = quaternion;
		obj.name = objName;

		return obj;
	}

	public void RecycleObj(GameObject obj)
	{
		obj.SetActive(false);
		if (pool.ContainsKey(obj.name))
		{
			pool[obj.name].Add(obj);
		}
		else
		{
			pool.Add(obj.name, new List<GameObject>() { obj });
		}
	}
}

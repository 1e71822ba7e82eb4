/*
 * Keeps a list of instances of one prefab, created inactive under this object in Awake, and hands
 * out inactive ones for reuse. SafeDisableAll deactivates every instance only after the current
 * frame has rendered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ObjectPooler : MonoBehaviour
{
	public GameObject pooledObject;
	public int pooledAmount = 20;
	public bool willGrow = true;
	public int growAmount = 20;

	private List<GameObject> pool;


	private void Awake()
	{
		pool = new List<GameObject>();
		AddToPool(pooledAmount);
	}


	/// <returns>An inactive game object.</returns>
	public GameObject GetPooledObject()
	{
		int i = 0;
		for (; i < pool.Count; i++)
		{
			if (!pool[i].activeInHierarchy)
			{
				return pool[i];
			}
		}

		if (willGrow)
		{
			// When no inactive instance exists, i equals the old pool size, which after growing is
			// the index of the first new instance.
			AddToPool(growAmount);
			return pool[i];
		}

		return null;
	}


	void AddToPool(int amount)
	{
		int originalSize = pool.Count;
		int maxSize = pool.Count + amount;

		for (int i = originalSize; i < maxSize; i++)
		{
			pool.Add((GameObject)Instantiate(pooledObject));
			pool[i].transform.parent = transform;
			pool[i].SetActive(false);
		}
	}


	/// <summary>
	/// Set all pooled game objects to inactive.
	/// </summary>
	public void DisableAll()
	{
		foreach (GameObject obj in pool)
		{
			obj.SetActive(false);
		}
	}


	/// <summary>
	/// Disables all pooled game objects on end of frame.
	/// </summary>
	public void SafeDisableAll()
	{
		StartCoroutine("DisableAtEndOfFrame");
	}


	IEnumerator DisableAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		DisableAll();
	}
}

/*
 * Reuses inactive instances of a prefab, made under the pool's transform. startCount of them are
 * made in Awake and another whenever none is free, so the pool only grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> : MonoBehaviour where T : Component
{
	public T prefab;
	public int startCount;

	private List<T> objects;

	private void Awake()
	{
		objects = new List<T>();

		for (int i = 0; i < startCount; i++)
		{
			Create();
		}
	}

	public T Obtain()
	{
		for (int i = 0; i < objects.Count; i++)
		{
			if (objects[i] != null && IsObjectAvailable(objects[i]))
			{
				// Returned still inactive: the caller must activate it, or the next Obtain hands
				// out the same object.
				return objects[i];
			}
		}

		return Create();
	}

	public void Release(T pooledObject)
	{
		pooledObject.gameObject.SetActive(false);
		pooledObject.transform.SetParent(transform, false);
	}

	protected virtual bool IsObjectAvailable(T pooledObject)
	{
		return !pooledObject.gameObject.activeSelf;
	}

	private T Create()
	{
		T pooledObject = Instantiate(prefab, transform);
		pooledObject.gameObject.SetActive(false);
		objects.Add(pooledObject);
		return pooledObject;
	}
}

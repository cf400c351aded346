/*
 * Resolves one component of type T on demand, first by searching the scene and then by creating a
 * GameObject named after T. Awake keeps the first instance across scene loads and destroys any
 * later copies.
 */
using UnityEngine;

public class GenericSingletonClass<T> : MonoBehaviour where T : Component
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					GameObject holder = new GameObject();
					holder.name = typeof(T).Name;
					instance = holder.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	public virtual void Awake()
	{
		if (instance == null || instance == this)
		{
			instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}

/*
 * Gives each MonoBehaviour subclass T one shared instance: Instance finds an existing T in the
 * scene, or creates one on a new GameObject that persists across scene loads.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static object _lock = new object();
	private static bool applicationIsQuitting = false;

	/// <summary>
	/// Static fields are separate for each T, so every singleton type has its own instance, lock
	/// and quitting flag.
	/// </summary>
	private static T _instance;

	public SingletonMonoBehaviour() { }

	public static T Instance
	{
		get
		{
			if (applicationIsQuitting)
			{
				return null;
			}

			lock (_lock)
			{
				if (_instance == null)
				{
                    _instance = FindObjectOfType(typeof(T)) as T;

                    // With more than one T in the scene, the first one found is returned and no
                    // new one is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
				}

				return _instance;
			}
		}
	}

	/// <summary>
	/// Quitting sets the flag for all singletons, and Instance returns null from then on.
	/// </summary>
	public void OnApplicationQuit()
	{
		applicationIsQuitting = true;
	}
}

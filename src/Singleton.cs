using UnityEngine;

/// <summary>
/// Keeps the first instance across level loads; a later duplicate destroys its own object.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T mInstance;

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this as T;
			DontDestroyOnLoad(gameObject);
		}
		else if (mInstance != this)
		{
			Destroy(gameObject);
		}
	}
}

using UnityEngine;

/// <summary>
/// Base of the scene managers and views that are one per scene. The instance is the live component of
/// type T in the scene, found on the first ask and kept until it is destroyed.
/// </summary>
public class SingletonMonoBehaviourFast<T> : MonoBehaviour where T : SingletonMonoBehaviourFast<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}

	public static T instance
	{
		get { return Instance; }
	}
}

using UnityEngine;

/// <summary>
/// Base of the scene managers and views that are one per scene. The instance is the component of type T
/// that woke first (so it stays known while its object is inactive), or else the live one found on the
/// first ask; it is kept until it is destroyed.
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

	void Awake()
	{
		if (_instance == null)
		{
			_instance = (T)this;
		}
	}

	public static T instance
	{
		get { return Instance; }
	}
}

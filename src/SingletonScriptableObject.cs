/*
 * Gives each ScriptableObject subclass one shared instance, loaded on first access from a
 * Resources asset named after the type.
 */
using System;
using UnityEngine;




	
	/// <Summary>
	/// ScriptableObjectを継承したSingletonクラス
	/// NOTE: Singletonなシーンオブジェクトを生み出したい場合はScriptableObjectを継承すべきではありません．
	/// MonoBehavirourを継承したい場合は"SingletonObject.cs"を使って下さい．
	/// </Summary>
	public abstract class SingletonScriptableObject<T> : ScriptableObject where T : SingletonScriptableObject<T>
	{
		protected static T instance = null;
		
		public static T Instance
		{
			get
			{
				// This stays null when no such asset exists, so later reads try the load again.
				if (SingletonScriptableObject<T>.instance == null)
				{
					Type type = typeof(T);
					
					SingletonScriptableObject<T>.instance = Resources.Load(type.Name, type) as T;

				}
				
				return SingletonScriptableObject<T>.instance;
			}
			set
			{
				if (SingletonScriptableObject<T>.instance == null)
				{
					Type type = typeof(T);
					
					SingletonScriptableObject<T>.instance = Resources.Load(type.Name, type) as T;				
				}

				// Setting replaces the instance with the given value, after first loading the
				// asset if none was held.
				SingletonScriptableObject<T>.instance = value;

			}
		}
	}

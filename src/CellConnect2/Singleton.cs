using UnityEngine;

namespace CellConnect2
{
	/// <summary>
	/// Singleton&lt;T&gt;.Me is the scene's T: found once, then kept while it lives.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T me;

		public static T Me
		{
			get
			{
				if (Singleton<T>.me == null)
				{
					Singleton<T>.me = UnityEngine.Object.FindObjectOfType<T>();
				}
				return Singleton<T>.me;
			}
		}
	}

	/// <summary>
	/// Like Singleton, but makes a GameObject with a T when the scene has none.
	/// </summary>
	public class SingletonAuto<T> : Singleton<T> where T : MonoBehaviour
	{
		public static new T Me
		{
			get
			{
				if (Singleton<T>.Me == null)
				{
					new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return Singleton<T>.Me;
			}
		}
	}
}

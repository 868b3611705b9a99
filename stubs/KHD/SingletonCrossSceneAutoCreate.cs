// Stand-in for the KHD plug-in's SingletonCrossSceneAutoCreate: the one component of type T, found in
// the scene or made on a new object kept across scenes the first time it is asked for.
using UnityEngine;

namespace KHD
{
	public class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_instance;

		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType<T>();
				}
				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<T>();
				}
				return s_instance;
			}
		}
	}
}

// Stand-in for the MoreGamers SDK's singleton base (MG.Utils.Singleton): Instance finds the one
// T in the scene, or makes it on a new object. Declaring MG.Utils also declares the namespace MG
// that the game imports.
using UnityEngine;

namespace MG.Utils
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				// A destroyed instance compares equal to null, so it is looked up again.
				if (instance == null)
				{
					instance = Object.FindObjectOfType<T>();
					if (instance == null)
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}
	}
}

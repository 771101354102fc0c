using UnityEngine;

namespace Syrevia
{
	/// <summary>
	/// The scene's loading spinner, hidden until Start.
	/// </summary>
	public class Waiting : MonoBehaviour
	{
		private static Waiting instance;

		void Awake()
		{
			instance = this;
			gameObject.SetActive(false);
		}

		public static void Start()
		{
			instance.gameObject.SetActive(true);
		}

		public static void Stop()
		{
			instance.gameObject.SetActive(false);
		}
	}
}

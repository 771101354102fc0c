using System;
using System.Collections;
using UnityEngine;

namespace Syrevia
{
	public static class Commons
	{
		/// <summary>
		/// The number grouped by thousands, e.g. 50000 gives "50,000".
		/// </summary>
		public static string GetFriendlyNumber(double number)
		{
			return String.Format("{0:N0}", number);
		}

		/// <summary>
		/// Moves and scales the object to the given position and scale over the given seconds.
		/// </summary>
		public static IEnumerator MoveObjectToPos(GameObject go, Vector3 position, Vector3 scale, float seconds, bool ignoreTimeScale)
		{
			Vector3 startPosition = go.transform.position;
			Vector3 startScale = go.transform.localScale;
			float elapsed = 0;
			while (elapsed < seconds)
			{
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				float t = Math.Min(1f, elapsed / seconds);
				go.transform.position = Vector3.Lerp(startPosition, position, t);
				go.transform.localScale = Vector3.Lerp(startScale, scale, t);
				yield return null;
			}
		}
	}
}

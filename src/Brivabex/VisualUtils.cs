/*
 * Helpers for frame-by-frame linear interpolation as coroutines, and for mapping a world point
 * into a UI parent's local space.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex
{
	public static class VisualUtils
	{
		public static IEnumerator Iterate(float from, float to, float time, Action<float> onChanged)
		{
			var startTime = Time.time;
			var dir = to - from;

			while (true)
			{
				// The fraction is capped at 1 so the last call passes the end value, and the loop
				// ends without a further yield.
				var timeFraction = Mathf.Min(1, (Time.time - startTime) / time);
				onChanged(from + dir * timeFraction);

				if (timeFraction >= 1) break;

				yield return 0;
			}
		}

		public static IEnumerator Iterate(Vector3 from, Vector3 to, float time, Action<Vector3> onChanged)
		{
			var startTime = Time.time;
			var dir = to - from;

			while (true)
			{
				var timeFraction = Mathf.Min(1, (Time.time - startTime) / time);
				onChanged(from + dir * timeFraction);

				if (timeFraction >= 1) break;

				yield return 0;
			}
		}

		public static Vector3 ToLocalPosition(Vector3 wPos, Transform transform)
		{
			// Depth is dropped before projecting with the main camera; the result is local to the
			// transform's parent, which must be a RectTransform.
			wPos.z = 0f;
			Vector3 screenPos = Camera.main.WorldToScreenPoint(wPos);

			Vector2 result = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, screenPos, Camera.main, out result);

			return result;
		}
	}
}

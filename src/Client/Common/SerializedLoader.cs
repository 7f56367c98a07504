/*
 * Deserializes an inspector-set JSON string into a T for the caller, or reports an error when the
 * string is empty.
 */
using System;
using System.Collections;
using Brivabex;
using UnityEngine;

namespace Idle
{
	public class SerializedLoader : MonoGod, ILoader
	{
		[SerializeField] private string json;

		public IEnumerator Load<T>(Action<T, string> onFinished, Action<long, string> onError)
		{
			if (string.IsNullOrEmpty(json)) {
				onError(-1L, string.Empty);
			}
			else {
				onFinished(Utils.DefaultJsonSerializer.FromJson<T>(json), json);
			}
			yield break;
		}
	}
}

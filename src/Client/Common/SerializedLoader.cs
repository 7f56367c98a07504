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
			var code = -1L;
			var result = string.Empty;
			if (string.IsNullOrEmpty(json)) {
				onError(code, result);
			}
			else {
				var obj = Utils.DefaultJsonSerializer.FromJson<T>(json);
				onFinished(obj, json);
			}
			yield break;
		}
	}
}

/*
 * Awaits a coroutine run on the root object, for plain classes that cannot start coroutines
 * themselves.
 */
using System.Collections;
using UnityEngine;

namespace Idle {
	public class CmObject {
		/// <summary>
		/// As an iterator this does nothing until another coroutine yields it. It then starts the
		/// enumerator on Root.Instance and waits for it to finish.
		/// </summary>
		public IEnumerator StartCoroutine(IEnumerator enumerator) {
			yield return Root.Instance.StartCoroutine(enumerator);
		}
	}
}

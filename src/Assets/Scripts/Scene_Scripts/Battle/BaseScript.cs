/*
 * Base for self-removing scripted actions: Run waits for the subclass coroutine, then destroys
 * this component, leaving its GameObject.
 */
using System.Collections;
using UnityEngine;

namespace Idle.Vis
{
	public abstract class BaseScript : Brivabex.MonoGod
	{
		public abstract void Stop();
		protected abstract IEnumerator ScriptActionCoroutine();

		public IEnumerator Run()
		{
			yield return StartCoroutine( ScriptActionCoroutine() );
			Destroy( this );
		}
	}
}

/*
 * Base for battle UI components: on start it finds the scene's BattleState, asserts that it exists
 * and keeps its context for subclasses.
 */
using UnityEngine;

namespace Idle.Battle.Ui {
	public class BattleUi : Brivabex.MonoGod {
		protected BattleContext BattleContext { get; private set; }

		protected override void StartMe() {
			var battleState = FindObjectOfType<BattleState>();
			Dbg.Get().Assert(battleState != null, "No battle state found");
			BattleContext = battleState.Context;
		}
	}
}

/*
 * Application root. On awake it publishes itself as the static Instance. On init it sets frame and
 * input options, registers each service (some found as components under a container, others built
 * directly) and adds the boot, menu and battle states with their transitions.
 */
using Brivabex;
using Brivabex.Sl;
using Idle.Services;
using Idle.User;
using UnityEngine;

namespace Idle {
	public class Root : CmRoot {
		public Session Session { get; set; }

		[SerializeField] Transform serviceContainer;
		[SerializeField] Transform stateContainer;

		public static Root Instance { get; private set; }

		protected override void AwakeMe() {
			// Set before base.AwakeMe so anything the base awake logic runs can already reach
			// Root.Instance.
			Instance = this;
			base.AwakeMe();
		}

		protected override void OnInit() {
			Application.targetFrameRate = 30;
			Input.multiTouchEnabled = false;
			
			// GetComponentInChildren searches the container and its active children and returns
			// the first match or null, so a missing component registers null.
			Services.Register(typeof(IText), serviceContainer.GetComponentInChildren<IText>());
			Services.Register(typeof(IAppStateManager), serviceContainer.GetComponentInChildren<IAppStateManager>());
			Services.Register(typeof(IResource), serviceContainer.GetComponentInChildren<IResource>());
			Services.Register(typeof(IExperimentService), serviceContainer.GetComponentInChildren<IExperimentService>());
			Services.Register(typeof(IPrefs),  new Prefs(Utils.DefaultJsonSerializer));
			Services.Register(typeof(ILocalNotifications), new LocalNotificatonService());
			Services.Register(typeof(IAds), new NullAds());
			Services.Register(typeof(ISurvey), new SurveyService());
			Services.Register(typeof(IIdleAnalytics), serviceContainer.GetComponentInChildren<IIdleAnalytics>());
			Services.Register(typeof(IScheduler), serviceContainer.GetComponentInChildren<IScheduler>());

			Dbg.EnableAllSections();
			
			// All three states are components on the same GameObject.
			var bootState = stateContainer.gameObject.AddComponent<BootState>();
			var menuState = stateContainer.gameObject.AddComponent<MenuState>();
			var gameState = stateContainer.gameObject.AddComponent<BattleState>();

			// Boot leads to menu, menu leads to game, and from game the "game" key re-enters
			// battle while "menu" returns to the menu.
			States.EntryState = bootState;
			States.AddTransition(bootState, StateConst.Menu, menuState);
			States.AddTransition(menuState, StateConst.Game, gameState);
			States.AddTransition(gameState, StateConst.Game, gameState);
			States.AddTransition(gameState, StateConst.Menu, menuState);
			
			// Has to follow the registration above, or the resolve would find no notification
			// service.
			Services.Resolve<ILocalNotifications>().ClearNotifications();
		}
	}
}

/*
 * Keeps the scene's unit visuals, effects, sound and battle UI in step with a battle simulation
 * and a player session by reacting to their events. Init stores the battle and session sources,
 * subscribes every handler and builds player visuals. Each handler then finds a Visual by Id in
 * playerUnits or enemyUnits and drives its components, the EffectManager, the sfx handler or the
 * UI controller. Killed or abandoned enemies move from enemyUnits into dyingEnemies until their
 * DyingFinished event removes them. Multi-step reactions run as coroutines with fixed waits, and
 * firstBattleAfterLoad removes most of those waits for the first fight after a battle starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Vis;
using Brivabex;
using Idle.Battle;
using Idle.Data;
using Idle.Gesture;
using Idle.Sfx;
using Idle.User;
using UnityEngine;

namespace Idle.Vis
{
    public class BattleVisual : MonoGod
    {
        /// <summary>
        /// Assigned in AwakeMe, so it is valid only after this object has awoken; a later instance
        /// overwrites it.
        /// </summary>
        public static BattleVisual Instance { get; private set; }

        [SerializeField] private int maxDummyUnitsOnScreen;

        /// <summary>
        /// Created fresh in AwakeMe; nothing else in this class raises or reads it.
        /// </summary>
        public Events Actions { get; private set; }
        public VisualFactory factory;
        [SerializeField] public EffectManager effects;
        [SerializeField] public Environment env;

        /// <summary>
        /// Player visuals carry the same Id string as their UnitInstance, so lookups compare ids
        /// directly.
        /// </summary>
        public List<Visual> playerUnits { get; private set; }
        /// <summary>
        /// Enemy visuals get the runtime enemy Id converted with ToString in
        /// HandleEnemyUnitCreated, so every enemy lookup here compares against Id.ToString().
        /// </summary>
        public List<Visual> enemyUnits  { get; private set; }

        /// <summary>
        /// Taken from the fight's DummyCount when a fight starts.
        /// </summary>
        private int totalDummies;

        /// <summary>
        /// Last unit chosen for artifact collecting; HandleUnitMouseDown ignores clicks on this
        /// unit.
        /// </summary>
        private string selectedUnitId;

        /// <summary>
        /// Set when a battle starts and cleared at the end of the fight-start sequence, so only
        /// that first fight and its boss entry skip their delays.
        /// </summary>
        private bool firstBattleAfterLoad;

        /// <summary>
        /// Enemies already removed from enemyUnits whose death animation is still playing; entries
        /// leave through HandleEnemyVisualDestroyed.
        /// </summary>
        private List<Visual> dyingEnemies;

        private ISessionActions sessionActions;
        private SessionEvents events;

        private IBattle battle;
        private BattleSfxHandler sfxHandler;
        private GameUiController gameUi;

        /// <summary>
        /// Builds the lists and caches scene objects before any Init call; gameUi must be found
        /// here because RegisterForEvents dereferences its HireManagement.
        /// </summary>
        protected override void AwakeMe()
        {
            Instance = this;
            base.AwakeMe();
            Actions = new Events();

            playerUnits = new List<Visual>();
            enemyUnits = new List<Visual>();
            dyingEnemies = new List<Visual>();
            sfxHandler = FindObjectOfType<BattleSfxHandler>();
            gameUi = FindObjectOfType<GameUiController>();
        }


        /// <summary>
        /// Fields are stored before RegisterForEvents because registration dereferences both events
        /// and battle, and InitPlayerUnits passes battle to the factory.
        /// </summary>
        public void Init(IBattle battle, ISessionActions sessionActions, SessionEvents events, List<UnitInstance> units)
        {
            this.battle = battle;
            this.sessionActions = sessionActions;
            this.events = events;
            
            RegisterForEvents();
            
            InitPlayerUnits(units);
        }

        /// <summary>
        /// Player visuals are collected in a local batch so the environment places them all at
        /// once, while each is also tracked in playerUnits and wired for clicks. Their components
        /// are post-initialised later, when HandlePlayerUnitCreated finds them by Id.
        /// </summary>
        public void InitPlayerUnits(List<UnitInstance> unitInstances)
        {
            var vs = new List<Visual>();
            for (var i = 0; i < unitInstances.Count; i++)
            {
                var vis = factory.CreateTeamUnit(unitInstances[i], battle);
                
                vs.Add(vis);
                playerUnits.Add(vis);

                vis.MouseDown += HandleUnitMouseDown;
            }
            
            env.AddUnits(vs);
        }

        /// <summary>
        /// Handles a unit unlocked during play: unlike InitPlayerUnits it hooks the attack
        /// component, places the single unit, post-initialises its components at once and starts
        /// the fade-in sequence.
        /// </summary>
        public void HandlePlayerUnitAdded(SessionEvents.UnitAddedArgs args)
        {
            var vis = factory.CreateTeamUnit(args.UnitInstance, battle);
            var attackComponent = vis.Components.FindComponent<AttackComponent>("AttackComponent");
            attackComponent.AttackStarted += HandleVisualAttack;
            
            env.AddNewUnit(vis);
            
            playerUnits.Add(vis);

            vis.MouseDown += HandleUnitMouseDown;

            sfxHandler.HandleUnitUnlocked();
            
            vis.Components.PostInit();
            
            StartCoroutine(NewUnitUnlockedCoroutine(vis));
        }

        /// <summary>
        /// Moves the boss 5.2 units to the right of where the environment placed it, waits, then
        /// hands the walk back to the placed position to ScriptingController; for example a boss
        /// placed at (1, 0, 0) starts at (6.2, 0, 0). The wait is 0 or 2 seconds, chosen in
        /// HandleEnemyUnitCreated.
        /// </summary>
        private IEnumerator CallBoss(Visual visual, float delay)
        {
            var endPos = visual.transform.position;
            var startPos = visual.transform.position + new Vector3(5.2f , 0f);
            var startEndPosition = new Vector3Pair(startPos, endPos);
            
            visual.gameObject.transform.position = startPos;
            
            yield return new WaitForSeconds(delay);
            
            // Unity's overloaded equality makes a destroyed visual compare equal to null, so a
            // boss removed during the wait is not summoned.
            if (visual == null)
            {
                yield break;
            }

            StartCoroutine(ScriptingController.Instance.CallBossToBattle(visual, startEndPosition.Key, startEndPosition.Value));
            
            // Only extends this coroutine's own lifetime; the summoning runs in its own coroutine.
            yield return new WaitForSeconds(0.2f);
        }

        /// <summary>
        /// Unlike the assert-based handlers, a missing visual throws here.
        /// </summary>
        public void HandleUnitLeveledUp(SessionEvents.UnitLeveledUpArgs args)
        {

            var visual = playerUnits.Find(x => x.Id == args.UnitInstance.Id);
            if (visual == null)
            {
                throw new UnitNotFoundException($"Unit not found in battle visual {args.UnitInstance.Id}");
            }


            effects.PlayLevelUpEffect(visual);
            // The increase is the current level's attack minus the progression entry at index
            // Level - 1; for example 120 against an entry of 100 shows +20. Level must be at least
            // 1 for the index to exist.
            double attackIncrease = args.UnitInstance.GetLevel().Attack -
                     args.UnitInstance.Definition.Progression[args.UnitInstance.Level - 1].Attack;
            effects.PlayAttackIncreaseEffect(attackIncrease, visual);
            sfxHandler.HandleUnitLeveledUp(args.UnitInstance.Id);
        }


        /// <summary>
        /// Plays one attack animation on the attacking player's visual; throws if no visual has
        /// that Id.
        /// </summary>
        public void HandlePlayerUnitAttackStarted(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
        {
            var visual = playerUnits.Find(x => x.Id == runtimePlayerUnit.Id);
            if (visual == null)
            {
                throw new UnitNotFoundException($"Unit not found in battle visual {runtimePlayerUnit.Id}");
            }

            var unitAnimComponent = visual.Components.FindComponent<AttackComponent>("AttackComponent");
            unitAnimComponent.PlaySingleFight();
        }

        /// <summary>
        /// Enemy ids are compared as strings because enemy visual ids are stored with ToString.
        /// </summary>
        public void HandleEnemyUnitAttackStarted(UnitManager.RuntimeEnemyUnit runtimeEnemyUnit)
        {
            var visual = enemyUnits.Find(x => x.Id == runtimeEnemyUnit.Id.ToString());
            if (visual == null)
            {
                throw new UnitNotFoundException($"Unit not found in battle visual {runtimeEnemyUnit.Id}");
            }
            
            var unitAnimComponent = visual.Components.FindComponent<AttackComponent>("AttackComponent");
            unitAnimComponent.PlaySingleFight();
        }

        /// <summary>
        /// Shows damage on the enemy that was hit and refreshes its health bar from the
        /// simulation's HP and TotalHP.
        /// </summary>
        public void HandlePlayerUnitAttackDealt(BattleEvents.PlayerUnitDamageDealtArgs args)
        {
            var visual = enemyUnits.Find(x => x.Id == args.TargetUnit.Id.ToString());
            Dbg.Get().Assert(visual != null, $"HandlePlayerUnitAttackDealt to {args.TargetUnit.Id} visual not found");

            // Damage with no source unit is shown with the Water element.
            effects.PlayManualAttackTextEffect(args.Damage, visual, args.ElementMultiplier, args.SrcUnit == null ? ElementType.Water : args.SrcUnit.UnitInstance.Definition.Element);
            effects.PlayUnitImpactEffectOnTarget(visual);

            var component = visual.Components.FindComponent<HpBarComponent>("HpBar");
            
            // The bar is refreshed only when this enemy visual has an HpBar component.
            if (component != null)
            {
                component.SetProgress(args.TargetUnit.HP / args.TargetUnit.TotalHP);
            }
        }

        /// <summary>
        /// Only text and impact effects are played; player health bars are refreshed by
        /// HandlePlayerUnitChangedHP when the session reports the HP change.
        /// </summary>
        public void HandleEnemyUnitAttackDealt(BattleEvents.EnemyUnitDamageDealtArgs args)
        {
            var visual = playerUnits.Find(x => x.Id == args.TargetUnit.Id);
            Dbg.Get().Assert(visual != null, $"HandleEnemyUnitAttackDealt to {args.TargetUnit.Id} visual not found");

            effects.PlayManualAttackTextEffect(args.Damage, visual, args.ElementMultiplier, args.SrcUnit.Definition.Element);
            effects.PlayUnitImpactEffectOnTarget(visual);
            
        }

        public void HandleArrowResourceCollected(BattleEvents.CollectedResourceArgs args)
        {
            sfxHandler.HandleArrowResourceCollected();
        }

        public void HandleTotalDamageChanged(BattleEvents.TotalDealtDamageArgs args)
        {
            gameUi.HandleBossHPChange(args);
        }

        public void HandleBossTimeChanged(BattleEvents.BossTimerChangedArgs args)
        {
            gameUi.HandleBossTimerChanged(args);
        }

        /// <summary>
        /// Loads the background for the battle's fight index and marks the next fight start as the
        /// first after load.
        /// </summary>
        private void HandleBattleStarted(BattleEvents.BattleStartedArgs args)
        {
            
            env.SetEnvironment(factory.LoadEnvironmentBg(args.FightIndex));

            firstBattleAfterLoad = true;
            sfxHandler.HandleBattleStarted();
        }

        private void HandleVisualAttack(Visual visual)
        {
        }

        private void HandleUnitFightingStatusChanged(BattleEvents.UnitsFightingStatusChangedArgs args)
        {
        }

        /// <summary>
        /// Each fight-ending event starts its own timed coroutine so the handler itself returns at
        /// once.
        /// </summary>
        private void HandleFightLost(int fightIndex)
        {
            StartCoroutine(HandleBossFightLostCoroutine(fightIndex));
        }

        private void HandleFightFinished(BattleEvents.FightFinishedArgs args)
        {
            StartCoroutine(HandleFightFinishedCoroutine(args));
        }

        
        private void HandleGrindingFightLeft(int fightIndex)
        {
            StartCoroutine(HandleGrindingFightCanceledCoroutine(fightIndex));
        }

        /// <summary>
        /// Called from each enemy visual's DyingFinished; List.Remove does nothing if the visual is
        /// no longer listed.
        /// </summary>
        private void HandleEnemyVisualDestroyed(Visual visual)
        {
            dyingEnemies.Remove(visual);
        }

        private void HandleUnitEvolved(BattleEvents.UnitEvolvedArgs args)
        {
            StartCoroutine(HandleUnitEvolvedCoroutine(args));
        }

        /// <summary>
        /// Resets the unit's evolve component to level 0.
        /// </summary>
        private void HandleUnitEvolutionExpired(BattleEvents.UnitEvolveExpiredArgs args)
        {
            var visual = playerUnits.Find(x => x.Id == args.UnitId);
            Dbg.Get().Assert(visual != null, $"No such visual found {args.UnitId}");
            
            var evolveComponent = visual.Components.FindComponent<EvolveComponent>("EvolveComponent");
            
            evolveComponent.SetEvolution(0);
        }

        

        /// <summary>
        /// Records the selection and turns on the selector circle only on the visual whose Id
        /// matches; every player visual must have an ArtifactSingleSelector component.
        /// </summary>
        private void HandleArtifactSelected(string unitId)
        {
            selectedUnitId = unitId;
            foreach (var vis in playerUnits)
            {
                var component = vis.Components.FindComponent<ArtifactSingleSelectorComponent>("ArtifactSingleSelector");
                component.SetCircleActive(vis.Id == unitId);
            }
        }

        /// <summary>
        /// Shows the unit's Army value as its count on the visual.
        /// </summary>
        private void HandleUnitsHired(SessionEvents.UnitsHiredArgs args)
        {
            var visual = playerUnits.Find(x => x.Id == args.Unit.Id);
            Dbg.Get().Assert(visual != null, $"No such visual found {args.Unit.Id}");

            var uiComponent = visual.Components.FindComponent<UiComponent>("UiComponent");
            uiComponent.SetUnitsCount(args.Unit.Army);
        }

        /// <summary>
        /// The sound gets the combo counter minus one while the swipe effect gets the counter
        /// itself; a combo of 3 plays sound 2 and swipe 3.
        /// </summary>
        private void HandleManualAttackUsed(BattleEvents.ManualAttackArgs args)
        {
            sfxHandler.HandleComboAttackHit(args.ComboCounter - 1);
            effects.PlayPerfectSwipe(args.ComboCounter);

            // The impact lands on the first listed enemy, or on the environment's EmptyTarget
            // point when no enemy is left.
            var visual = enemyUnits.Count > 0 ? enemyUnits[0] : null;
            
            if (visual != null)
                effects.PlayManualImpactEffectOnTarget(visual.gameObject);
            else
                effects.PlayManualImpactEffectOnTarget(env.GetPoi("EmptyTarget").gameObject);
        }

        private void HandleArtifactCollected(string artifactId)
        {
            sfxHandler.HandleArtifactHit();
        }

        /// <summary>
        /// Adds a sprite masker and fade to the new visual, waits one frame, fades it in over 0.5
        /// seconds with the unlock effect, and removes the masker after one second. The fade runs
        /// on the visual itself, so it ends if the visual is destroyed.
        /// </summary>
        private IEnumerator NewUnitUnlockedCoroutine(Visual visual)
        {
            var masker = visual.gameObject.AddComponent<UnitSpriteMasker>();
            var fade = visual.gameObject.AddComponent<FadeOff>();

            yield return null;

            visual.StartCoroutine(fade.Play(0f, 1f, 0.5f));
            effects.PlayNewUnitUnlockedEffect(visual);

            yield return new WaitForSeconds(1f);
            
            Destroy(masker);
        }

        private void HandleFightStarted(BattleEvents.FightStartedArgs args)
        {
            StartCoroutine(HandleFightStartedCoroutine(args));
        }

        /// <summary>
        /// Runs once the simulation has created the runtime player unit: post-initialises the
        /// matching visual's components and fills its health bar with HP divided by the session
        /// helper's computed total HP.
        /// </summary>
        private void HandlePlayerUnitCreated(BattleEvents.RuntimePlayerUnitCreatedArgs args)
        {
            var visual = playerUnits.Find(x => x.Id == args.RuntimePlayerUnit.Id);
            Dbg.Get().Assert(visual != null, $"HandlePlayerUnitCreated to {args.RuntimePlayerUnit.Id} visual not found");

            visual.Components.PostInit();
            var component = visual.Components.FindComponent<HpBarComponent>("HpBar");
            component.SetProgress(args.RuntimePlayerUnit.UnitInstance.HP /
                                  Root.Instance.Session.Helper.ComputeUnitTotalHp(
                                      args.RuntimePlayerUnit.UnitInstance));
            // The icon name is "Element" plus the element name, e.g. Water loads "ElementWater".
            component.SetElementIcon(factory.LoadIcon("Element" + args.RuntimePlayerUnit.UnitInstance.Definition.Element));
        }

        /// <summary>
        /// Bosses and dummies are built differently, but both end up in enemyUnits with the runtime
        /// Id as a string and a DyingFinished subscription.
        /// </summary>
        private void HandleEnemyUnitCreated(BattleEvents.RuntimeEnemyUnitCreatedArgs args)
        {
            Visual visualToAdd = null;
            if (args.RuntimeEnemyUnit.Boss)
            {
                visualToAdd = factory.CreateBoss(args.RuntimeEnemyUnit.Visual);
                // HandleFightFinishedCoroutine recognises a boss only by this name.
                visualToAdd.name = "boss";
                env.AddBoss(visualToAdd);
                enemyUnits.Add(visualToAdd);

                // Right after a battle starts the boss is summoned at once; otherwise it waits 2
                // seconds.
                StartCoroutine(CallBoss(visualToAdd, firstBattleAfterLoad ? 0 : 2));
            }
            else
            {
                visualToAdd = factory.CreateDummy(args.RuntimeEnemyUnit.Visual, args.RuntimeEnemyUnit.HP);
                // The dummy's Order is the runtime enemy Id, and behaviour starts only after the
                // environment has placed it.
                visualToAdd.Components.FindComponent<DummyComponent>("Dummy").Order = args.RuntimeEnemyUnit.Id;
                visualToAdd.name = args.RuntimeEnemyUnit.Id.ToString();
                enemyUnits.Add(visualToAdd);
                
                env.AddDummy(visualToAdd);
                visualToAdd.Components.FindComponent<DummyComponent>("Dummy").StartBehaving();
            }
            
            visualToAdd.DyingFinished += HandleEnemyVisualDestroyed;

            visualToAdd.Id = args.RuntimeEnemyUnit.Id.ToString();
            var component = visualToAdd.Components.FindComponent<HpBarComponent>("HpBar");
            if (component != null)
            {
                component.SetElementIcon(factory.LoadIcon("Element" + args.RuntimeEnemyUnit.Definition.Element));
            }
        }

        /// <summary>
        /// Moves the killed enemy from enemyUnits into dyingEnemies, starts its death animation and
        /// updates the kill counter. The UI gets killed count and total, e.g. 10 total with 3 left
        /// shows 7 of 10.
        /// </summary>
        private void HandleEnemyUnitKilled(BattleEvents.RuntimeEnemyUnitKilledArgs args)
        {
            var vis = enemyUnits.Find(x => x.Id == args.RuntimeEnemyUnit.Id.ToString());
            var result = enemyUnits.Remove(vis);
            Dbg.Get().Assert(result, $"Visual of enemy not found {args.RuntimeEnemyUnit.Id}");
            
                dyingEnemies.Add(vis);

                vis.StartCoroutine(vis.StartDieCoroutine());
                gameUi.HandleDummyKilled(args.TotalEnemiesCount - args.EnemiesLeft, args.TotalEnemiesCount);

                // Coin effects play only for a positive gold reward; the boss flag selects the
                // coin-drop variant.
                if (args.GoldReward > 0)
                {
                    effects.PlayCoinsDropEffect(vis, args.RuntimeEnemyUnit.Boss);
                    effects.PlayFlyingGoldRewardEffect((long) args.GoldReward, vis);
                }
        }

        

        /// <summary>
        /// Knocking out and reviving only switch the KnockOut component on or off on the matching
        /// player visual.
        /// </summary>
        private void HandlePlayerUnitKnockedOut(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
        {
            var visual = playerUnits.Find(x => x.Id == runtimePlayerUnit.Id);
            Dbg.Get().Assert(visual != null, $"HandlePlayerUnitKnockedOut to {runtimePlayerUnit.Id} visual not found");

            var component = visual.Components.FindComponent<KnockOutComponent>("KnockOut");
            component.SetActive(true);
        }

        private void HandlePlayerUnitRevived(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
        {
            var visual = playerUnits.Find(x => x.Id == runtimePlayerUnit.Id);
            Dbg.Get().Assert(visual != null, $"HandlePlayerUnitKnockedOut to {runtimePlayerUnit.Id} visual not found");

            var component = visual.Components.FindComponent<KnockOutComponent>("KnockOut");
            component.SetActive(false);
        }

        /// <summary>
        /// Refreshes the health bar as HP over computed total HP; a revive in the same event also
        /// clears the knocked-out state, as HandlePlayerUnitRevived does.
        /// </summary>
        private void HandlePlayerUnitChangedHP(SessionEvents.UnitHPChangedArgs args)
        {
            var visual = playerUnits.Find(x => x.Id == args.UnitInstance.Id);
            Dbg.Get().Assert(visual != null, $"HandlePlayerUnitChangedMaxHP to {args.UnitInstance.Id} visual not found");

            var component = visual.Components.FindComponent<HpBarComponent>("HpBar");
            component.SetProgress(args.UnitInstance.HP / Root.Instance.Session.Helper.ComputeUnitTotalHp(args.UnitInstance));

            if (args.Revived)
            {
                var knockOutComponent = visual.Components.FindComponent<KnockOutComponent>("KnockOut");
                knockOutComponent.SetActive(false);
            }
        }

        /// <summary>
        /// Expects the previous fight's enemies to be gone from enemyUnits. Normally it waits 1.55
        /// seconds, shows the boss banner for non-Normal fights with an epic flag, waits another
        /// 1.55 seconds and then finishes UI setup; the first fight after load skips both waits.
        /// </summary>
        private IEnumerator HandleFightStartedCoroutine(BattleEvents.FightStartedArgs args)
        {
            Dbg.Get().Assert(enemyUnits.Count == 0, $"HandleFightStartedCoroutine - enemies not empty");
            
            sfxHandler.HandleFightStarted(args);
            gameUi.DoPreInitForNewFight(args);

            totalDummies = args.Fight.DummyCount;
            
            yield return new WaitForSeconds(firstBattleAfterLoad ? 0f : 1.55f);
            
            if (args.Fight.FightType != FightType.Normal)
            {
                effects.PlayBossFightStarted(0f,  args.Fight.FightType == FightType.EpicBoss, args.EnemyDefinition.Name);
            }

            yield return new WaitForSeconds(firstBattleAfterLoad ? 0f : 1.55f);
            
            gameUi.DoPostInitForNewFight(args);
            
            // Cleared only here, so any later fight start uses the full delays.
            firstBattleAfterLoad = false;
        }

        /// <summary>
        /// Leaving a grinding fight clears enemyUnits at once, so later lookups and the next
        /// fight-start assert see no enemies. The copies stop behaving and are destroyed after the
        /// 0.8 second camera effect. Each must have a Dummy component. The background for
        /// fightIndex + 1 is loaded last.
        /// </summary>
        private IEnumerator HandleGrindingFightCanceledCoroutine(int fightIndex)
        {
            var enemiesCopy = Containers.MakeCopy(enemyUnits);
            enemyUnits.Clear();
            dyingEnemies.AddRange(enemiesCopy);

            sfxHandler.HandleGrindingCanceled();
            enemiesCopy.ForEach(x => x.Components.FindComponent<DummyComponent>("Dummy").StopBehaving());

            gameUi.HandleFightLostOrCanceled(fightIndex);

            effects.PlayCircleCameraEffect();
            yield return new WaitForSeconds(0.8f);
            enemiesCopy.ForEach(x => x.DieImmediately());

            env.SetEnvironment(factory.LoadEnvironmentBg(fightIndex + 1));
        }

        /// <summary>
        /// After a lost boss fight the enemies stay visible for 2 seconds, then vanish behind the
        /// camera effect and the background reverts to fightIndex - 1, e.g. losing fight 5 shows
        /// fight 4's background.
        /// </summary>
        private IEnumerator HandleBossFightLostCoroutine(int fightIndex)
        {
            sfxHandler.HandleFightLost();
            gameUi.HandleFightLostOrCanceled(fightIndex);
            
            
            dyingEnemies.AddRange(enemyUnits);
            var enemiesCopy = Containers.MakeCopy(enemyUnits);
            enemyUnits.Clear();
            
            
            yield return new WaitForSeconds(2f);

            effects.PlayCircleCameraEffect();
            yield return new WaitForSeconds(0.8f);
            enemiesCopy.ForEach(x => x.DieImmediately());

            env.SetEnvironment(factory.LoadEnvironmentBg(fightIndex - 1));
        }

        /// <summary>
        /// Kills a remaining boss visually, stops UI updates and hides the HP bar after 1 second.
        /// Outside grinding, when a next fight exists, the next background is loaded. A camera
        /// transition of 1 + 0.8 seconds plays first only if the helper reports a different
        /// environment for the next fight.
        /// </summary>
        private IEnumerator HandleFightFinishedCoroutine(BattleEvents.FightFinishedArgs args)
        {
            sfxHandler.HandleFightFinished(args);
            
            
            if (enemyUnits.Count > 0 && enemyUnits[0].name == "boss")
            {
                enemyUnits[0].StartCoroutine(enemyUnits[0].StartDieCoroutine());
            }
            
            gameUi.DeactivateUpdating();
            yield return new WaitForSeconds(1f);
            gameUi.HideHpBar(args.Grinding);
            
            if (!args.Grinding && args.NextFight != null)
            {
                var envThis = Root.Instance.Session.Helper.GetFightEnvironment(args.FightIndex);
                var envNext = Root.Instance.Session.Helper.GetFightEnvironment(args.FightIndex + 1);
                
                if (envThis != envNext && !args.Grinding)
                {
                    yield return new WaitForSeconds(1f);
                    effects.PlayCircleCameraEffect();
                    yield return new WaitForSeconds(0.8f);
                    env.SetEnvironment(factory.LoadEnvironmentBg(args.FightIndex + 1));
                }
                else
                {
                    env.SetEnvironment(factory.LoadEnvironmentBg(args.FightIndex + 1));
                }
            }
        }

        /// <summary>
        /// Staggers the evolution by 0.5 seconds per step: effect and sound, then the new evolution
        /// level on the component, then the attack increase text, 1.5 seconds in all.
        /// </summary>
        private IEnumerator HandleUnitEvolvedCoroutine(BattleEvents.UnitEvolvedArgs args)
        {
            yield return new WaitForSeconds(0.5f);
            var visual = playerUnits.Find(x => x.Id == args.UnitId);
            Dbg.Get().Assert(visual != null, $"No such visual found {args.UnitId}");

            effects.PlayEvolutionEffect(visual);
            sfxHandler.HandleUnitEvolved();
            
            yield return new WaitForSeconds(0.5f);

            var evolveComponent = visual.Components.FindComponent<EvolveComponent>("EvolveComponent");

            evolveComponent.SetEvolution(args.Level);
            
            yield return new WaitForSeconds(0.5f);
            
            
            effects.PlayAttackByEvolutionIncreaseEffect(args.ImprovedAttack, visual);
        }

        private void HandleArrowRewardCollected(BattleEvents.CollectedRewardArgs args)
        {
            effects.PlayArrowCoinDropEffect();
            sfxHandler.HandleCoinsHit();
        }

        /// <summary>
        /// Shifts the camera 5.9 units left while hire management is open and back to the origin
        /// when it closes.
        /// </summary>
        private void HandleHireManagementUiChanged(bool open)
        {
            Vector3 pos;
            if (open)
            {
                pos = new Vector3(-5.9f, 0f, 0f);
            }
            else
            {
                pos = Vector3.zero;
            }
            StartCoroutine(effects.MoveCameraToPosition(pos));
        }

        /// <summary>
        /// Selects a clicked unit for artifact collecting unless it is already selected or its
        /// artifact level equals the length of that unit's SwipesCountList; with 3 entries and
        /// level 3 the click is ignored. The &amp;&amp; binds before the ||, so the artifact check
        /// only needs the unit to have an artifact.
        /// </summary>
        private void HandleUnitMouseDown(Visual obj)
        {
            var unit = Root.Instance.Session.Player.Team.Units.Find(x => x.Id == obj.Id);
            if (obj.Id == selectedUnitId || unit.Artifact != null && unit.Artifact.Level == Root.Instance.Session.World.Artifacts[obj.Id].SwipesCountList.Count)
            {
                return;
            }

            sfxHandler.HandleUnitSelected(obj.Id);
            battle.ActivateArtifactCollecting(obj.Id);
        }

        /// <summary>
        /// Starts the reward's flying animation from the fixed point (2, 1).
        /// </summary>
        private void HandleBossFightRewardAdded(SessionEvents.BossFightRewardAddedArgs args)
        {
            Vector3 pos = new Vector3(2f, 1f);
            StartCoroutine(effects.PlayFlyingResourceAnimation(args.Reward, pos));
        }

    
        
        /// <summary>
        /// Each subscription here has a matching removal in UnRegisterFromEvents; a handler added
        /// here without one would keep being called after this object is destroyed.
        /// </summary>
        private void RegisterForEvents()
        {
            events.UnitAdded += HandlePlayerUnitAdded;
            events.UnitLeveledUp += HandleUnitLeveledUp;
            events.UnitsHired += HandleUnitsHired;
            events.UnitHPChanged += HandlePlayerUnitChangedHP;
            events.BossFightRewardAdded += HandleBossFightRewardAdded;

            gameUi.HireManagement.StatusChanged += HandleHireManagementUiChanged;
            
            battle.Actions.FightStarted += HandleFightStarted;
            battle.Actions.TotalDamageChanged += HandleTotalDamageChanged;
            
            battle.Actions.FightFinished += HandleFightFinished;

            battle.Actions.FightLost += HandleFightLost;

            battle.Actions.GrindingFightLeft += HandleGrindingFightLeft;

            battle.Actions.BattleStarted += HandleBattleStarted;
            battle.Actions.UnitEvolved += HandleUnitEvolved;
            battle.Actions.UnitEvolExpired += HandleUnitEvolutionExpired;
            
            battle.Actions.UnitArtifactSelected += HandleArtifactSelected;
            battle.Actions.ManualAttackUsed += HandleManualAttackUsed;
            battle.Actions.ArtifactCollected += HandleArtifactCollected;
            battle.Actions.ArrowRewardCollected += HandleArrowRewardCollected;
            battle.Actions.UnitsFightingStatusChanged += HandleUnitFightingStatusChanged;
            battle.Actions.BossTimerChanged += HandleBossTimeChanged;
            battle.Actions.PlayerUnitAttackStarted += HandlePlayerUnitAttackStarted;
            battle.Actions.EnemyUnitAttackStarted += HandleEnemyUnitAttackStarted;
            battle.Actions.PlayerUnitAttackDealt += HandlePlayerUnitAttackDealt;
            battle.Actions.EnemyUnitAttackDealt += HandleEnemyUnitAttackDealt;
            battle.Actions.ArrowResourceCollected += HandleArrowResourceCollected;

            battle.Actions.EnemyUnitCreated += HandleEnemyUnitCreated;
            battle.Actions.PlayerUnitCreated += HandlePlayerUnitCreated;
            battle.Actions.EnemyUnitKilled += HandleEnemyUnitKilled;
            battle.Actions.PlayerUnitKnockedOut += HandlePlayerUnitKnockedOut;
            battle.Actions.PlayerUnitRevived += HandlePlayerUnitRevived;
        }

        
        
        /// <summary>
        /// Mirrors RegisterForEvents handler for handler; removal order does not matter for C#
        /// events.
        /// </summary>
        private void UnRegisterFromEvents()
        {
            events.UnitAdded -= HandlePlayerUnitAdded;
            events.UnitLeveledUp -= HandleUnitLeveledUp;
            events.UnitsHired -= HandleUnitsHired;
            events.UnitHPChanged -= HandlePlayerUnitChangedHP;
            events.BossFightRewardAdded -= HandleBossFightRewardAdded;

            gameUi.HireManagement.StatusChanged -= HandleHireManagementUiChanged;
            
            
            battle.Actions.FightStarted -= HandleFightStarted;
            battle.Actions.TotalDamageChanged -= HandleTotalDamageChanged;
            
            battle.Actions.FightFinished -= HandleFightFinished;

            battle.Actions.FightLost -= HandleFightLost;

            battle.Actions.GrindingFightLeft -= HandleGrindingFightLeft;

            battle.Actions.BattleStarted -= HandleBattleStarted;
            battle.Actions.UnitEvolved -= HandleUnitEvolved;
            battle.Actions.UnitEvolExpired -= HandleUnitEvolutionExpired;
            
            battle.Actions.UnitArtifactSelected -= HandleArtifactSelected;
            battle.Actions.ManualAttackUsed -= HandleManualAttackUsed;
            battle.Actions.ArtifactCollected -= HandleArtifactCollected;
            battle.Actions.ArrowRewardCollected -= HandleArrowRewardCollected;
            battle.Actions.UnitsFightingStatusChanged -= HandleUnitFightingStatusChanged;
            battle.Actions.BossTimerChanged -= HandleBossTimeChanged;
            battle.Actions.PlayerUnitAttackStarted -= HandlePlayerUnitAttackStarted;
            battle.Actions.EnemyUnitAttackStarted -= HandleEnemyUnitAttackStarted;

            battle.Actions.ArrowResourceCollected -= HandleArrowResourceCollected;

            battle.Actions.EnemyUnitCreated -= HandleEnemyUnitCreated;
            battle.Actions.PlayerUnitAttackDealt -= HandlePlayerUnitAttackDealt;
            battle.Actions.EnemyUnitAttackDealt -= HandleEnemyUnitAttackDealt;
            battle.Actions.EnemyUnitKilled -= HandleEnemyUnitKilled;
            battle.Actions.PlayerUnitKnockedOut -= HandlePlayerUnitKnockedOut;
            battle.Actions.PlayerUnitRevived -= HandlePlayerUnitRevived;

            battle.Actions.PlayerUnitCreated -= HandlePlayerUnitCreated;

        }
        
        /// <summary>
        /// Unsubscribes on destruction so session, UI and battle events stop reaching this
        /// destroyed object.
        /// </summary>
        protected override void DestroyMe()
        {
            UnRegisterFromEvents();
        }
    }
}

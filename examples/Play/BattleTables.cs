/*
 * Fills Engine's scene and prefab tables with builders for the battle: the battle scene itself,
 * one unit prefab per hero and enemy name, and prefabs for HP bars, unit UI, knock-outs, rewards,
 * hire items, waves and effects. Each builder lays out a GameObject hierarchy by slash-separated
 * path through Engine.Declare and adds components by type. References are wired either directly or
 * by field name, through Engine.Set and the Part helper. RegisterBattle only stores delegates, so
 * nothing is built until Engine runs an entry. Battle declares the scene in a fixed order, and
 * Tutorial comes after GameUi because it names Canvas/GameUi paths.
 */
using System;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Idle;
using Brivabex.Ui;
using Cs;
using Idle.Battle;
using Idle.Gesture;
using Idle.Sfx;
using Idle.Tutorial;
using Idle.Ui;
using Idle.Ui.Notification;
using Idle.Vis;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static partial class Tables
{
    /// <summary>
    /// Six names that ResourcePanel turns into one child each, in this order; gold is not among
    /// them, although Resources has a Gold field.
    /// </summary>
    private static readonly string[] ResourceNames = { "spirit", "fire", "ether", "mind", "air", "water" };
    /// <summary>
    /// Each name becomes a Prefabs/Units/ key, and the length of this array sets how many hero
    /// slots Environment lays out.
    /// </summary>
    private static readonly string[] Heroes = { "Knight", "Archer", "Mage" };
    private static readonly string[] Enemies = { "Slime", "Goblin", "Imp", "Orc", "Troll", "GoblinKing", "OrcChief", "SeaSerpent", "StormGiant", "Dragon" };

    static partial void RegisterBattle()
    {
        Engine.Scenes["battle"] = Battle;

        // The lambdas capture the foreach variable, and C# gives each iteration its own copy, so
        // each builder declares its own unit name.
        foreach (var hero in Heroes)
        {
            Engine.Prefabs["Prefabs/Units/" + hero] = () => Hero(hero);
        }

        foreach (var enemy in Enemies)
        {
            Engine.Prefabs["Prefabs/Units/" + enemy] = () => Enemy(enemy);
        }

        // This key is the same path that Hero passes to UnityEngine.Resources.Load for its three
        // evolutions.
        Engine.Prefabs["Prefabs/Units/Evolution"] = () => Engine.Declare("Evolution/Unit-Container", typeof(SpriteRenderer));
        Engine.Prefabs["VisualFactory.hpBarPrefab"] = HpBar;
        Engine.Prefabs["VisualFactory.uiPrefab"] = UnitUi;
        Engine.Prefabs["VisualFactory.knockOutPrefab"] = KnockOut;
        Engine.Prefabs["Arrow.rewardPrefab"] = ArrowReward;
        Engine.Prefabs["HireManagementFactory.hireItemPrefab"] = HireItem;
        Engine.Prefabs["WaveProgression.waveItemPrefab"] = WaveItem;

        // Effects in this group get only an Animator and a length of 1 in Effect.
        foreach (var effect in new[] { "evolutionEffect", "newUnitUnlockedEffect", "levelUpEffect", "circleCameraEffect", "collectCircularEffect", "groundAttackEffect" })
        {
            Engine.Prefabs["EffectManager." + effect] = () => Effect(effect, 1f);
        }

        // These effects add a SortingGroup and use the shorter length of 0.5.
        foreach (var effect in new[] { "spearAttackEffect", "impactBoss", "impactEffectBoss" })
        {
            Engine.Prefabs["EffectManager." + effect] = () => Effect(effect, 0.5f, typeof(SortingGroup));
        }

        foreach (var effect in new[] { "perfectSwipePrefab", "dummyCoinEffect", "attackImproveEffect" })
        {
            // Builds the effect first, then declares a TextMeshPro at the path "<effect
            // name>/text".
            Engine.Prefabs["EffectManager." + effect] = () => Engine.Declare(Effect(effect, 1f).name + "/text", typeof(TextMeshPro));
        }

        foreach (var effect in new[] { "coinsDrop", "bigCoinsDrop", "arrowCoinDrop" })
        {
            // Coin drops bypass Effect, so they get no Animator, only a CoinsParticleSystem.
            Engine.Prefabs["EffectManager." + effect] = () => Engine.Declare(effect, typeof(CoinsParticleSystem));
        }

        Engine.Prefabs["EffectManager.bumpEffect"] = BumpEffect;
        Engine.Prefabs["EffectManager.bossRewardEffect"] = BossRewardEffect;
        Engine.Prefabs["EffectManager.bossIntroduction"] = BossIntroduction;
        // This is a bare KnockOut with a SortingGroup, unlike VisualFactory.knockOutPrefab, which
        // KnockOut builds with a KnockOutComponent and a timer text.
        Engine.Prefabs["EffectManager.knockOutStatusPrefab"] = () => Engine.Declare("KnockOut", typeof(SortingGroup));
    }

    private static void Battle()
    {
        // The MainCamera tag is the one Unity's Camera.main looks for.
        Engine.Declare("Main Camera", typeof(Camera), typeof(RelativeMoveAnimation)).tag = "MainCamera";
        // Gets the RelativeMoveAnimation through a second Declare of the same path and gives it a
        // straight move lasting 0.2.
        Linear(Engine.Declare("Main Camera").GetComponent<RelativeMoveAnimation>(), 0.2f);
        Engine.Declare("EventSystem", typeof(EventSystem));
        Engine.Declare("BattleEventSystem", typeof(BattleEventSystem));
        Engine.Declare("BattleVisual", typeof(BattleVisual));
        Engine.Declare("VisualFactory", typeof(VisualFactory));
        Engine.Declare("ComponentFactory", typeof(ComponentFactory));
        Engine.Declare("EffectManager", typeof(EffectManager));
        Engine.Declare("ScriptingController", typeof(ScriptingController));
        Engine.Declare("BattleSfx", typeof(BattleSfxHandler), typeof(SfxEngine));
        Environment();
        // Uses the same lowercase canvas tag that Boot and Menu put on their Canvas.
        Engine.Declare("Canvas", typeof(Canvas)).tag = "canvas";
        Engine.Declare("UiPoi/CoinIcon");
        // GameUi must run before Tutorial, because Tutorial's registeredObjects list names
        // Canvas/GameUi/hireButton and the fight-boss button declared here.
        GameUi();
        Arrow();
        Tutorial();
    }

    static partial void UnitPanel();

    private static void Environment()
    {
        // Fully qualified because the simple name Environment would resolve to this method or to
        // System.Environment.
        Engine.Declare("Environment", typeof(Idle.Vis.Environment));
        // Fixed world positions: ArrowCoinLine sits 3 units below the origin, and EmptyTarget and
        // the boss slot both sit at x = 3.
        Engine.Declare("Environment/poisTr/ArrowCoinLine").transform.position = new Vector3(0f, -3f, 0f);
        Engine.Declare("Environment/poisTr/EmptyTarget", typeof(SortingGroup)).transform.position = new Vector3(3f, 0f, 0f);
        Engine.Declare("SlotsContainer/Boss/Slot0", typeof(SpriteRenderer), typeof(SortingGroup)).transform.position = new Vector3(3f, 0f, 0f);

        for (int i = 0; i < Heroes.Length; i++)
        {
            // Hero slots step left from x = -1 in steps of 1.5: Slot0 at -1, Slot1 at -2.5 and
            // Slot2 at -4, across the origin from the boss at x = 3.
            Engine.Declare("SlotsContainer/Unit/Slot" + i, typeof(SpriteRenderer)).transform.position = new Vector3(-1f - 1.5f * i, 0f, 0f);
        }

        // The dummy path runs from x = 7 to x = 1, on the boss side of the origin.
        Engine.Declare("DummyPath/Container/Start", typeof(SpriteRenderer)).transform.position = new Vector3(7f, 0f, 0f);
        Engine.Declare("DummyPath/Container/End", typeof(SpriteRenderer)).transform.position = new Vector3(1f, 0f, 0f);
    }

    private static void GameUi()
    {
        // GameUiController and GameUiView share one object. Each Part call below declares a child
        // with the named component and stores it in the view field of that name.
        var view = Engine.Declare("Canvas/GameUi", typeof(GameUiController), typeof(GameUiView)).GetComponent<GameUiView>();
        Part<TextMeshProUGUI>(view, "killedText", "Canvas/GameUi/killedGo/killedText");
        Part<TextMeshProUGUI>(view, "hpText", "Canvas/GameUi/hpGo/hpText");
        Part<Image>(view, "hpBarFill", "Canvas/GameUi/hpGo/hpBarFill");
        Part<TextMeshProUGUI>(view, "bossFightTimerTimeLeft", "Canvas/GameUi/bossFightTimerGo/bossFightTimerTimeLeft");
        Part<Image>(view, "bossFightTimerFill", "Canvas/GameUi/bossFightTimerGo/bossFightTimerFill");
        Part<CmButton>(view, "fightBossButton", "Canvas/GameUi/fightBossContainer/fightBossButton");
        // Each notification object carries its checker component, and the Badge calls then add an
        // exclamation-mark child under it.
        Engine.Declare("Canvas/GameUi/hireButton/notification", typeof(ExistUnitToHire));
        Engine.Declare("Canvas/GameUi/unitsButton/notification", typeof(ExistUnitToLevelUp));
        Badge("Canvas/GameUi/hireButton/notification");
        Badge("Canvas/GameUi/unitsButton/notification");

        // The hire panel has its own Canvas and an Animator that runs ManagementPanel's open and
        // close states.
        Engine.Declare("Canvas/GameUi/hireManagement", typeof(Canvas), typeof(Animator), typeof(HireManagementController),
            typeof(HireManagementView), typeof(HireManagementFactory))
            .GetComponent<Animator>().runtimeAnimatorController = ManagementPanel();
        Engine.Declare("Canvas/GameUi/hireManagement/closeArea", typeof(CmButton), typeof(Image));
        ResourcePanel("Canvas/GameUi/hireManagement/resources");
        UnitPanel();
        var waves = Engine.Declare("Canvas/GameUi/waveProgression", typeof(WaveProgression), typeof(StageUiVisibilityController), typeof(Canvas));
        // The visibility controller receives the Canvas that sits on its own object.
        Engine.Set(waves.GetComponent<StageUiVisibilityController>(), "canvas", waves.GetComponent<Canvas>());
        Engine.Declare("Canvas/GameUi/waveProgression/arrow");
    }

    private static void Arrow()
    {
        Engine.Declare("Canvas/Arrow", typeof(Arrow));
        // The fill container is 600 by 40 UI units, and it is followed by five segment children,
        // Segment0 to Segment4.
        Engine.Declare("Canvas/Arrow/fillContainer", typeof(RectTransform)).GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 40f);

        for (int i = 0; i < 5; i++)
        {
            Engine.Declare("Canvas/Arrow/Segments/Segment" + i, typeof(RectTransform));
        }
    }

    private static void Hero(string name)
    {
        // Heroes extend the shared unit with evolution and artifact selection, and both components
        // are flagged as prefab components with their ids.
        var root = Unit(name, typeof(EvolveComponent), typeof(ArtifactSingleSelectorComponent));
        PrefabComponent(root.GetComponent<EvolveComponent>(), "EvolveComponent");
        PrefabComponent(root.GetComponent<ArtifactSingleSelectorComponent>(), "ArtifactSingleSelector");
        var evolution = UnityEngine.Resources.Load<GameObject>("Prefabs/Units/Evolution");
        // All three entries point to the same loaded Evolution object.
        Engine.Set(root.GetComponent<EvolveComponent>(), "evolutions", new List<GameObject> { evolution, evolution, evolution });
        // Heroes attack with Ground, while enemies use Spear.
        root.GetComponent<AttackComponent>().Attack = AttackComponent.AttackType.Ground;
    }

    private static void Enemy(string name)
    {
        // Enemies add only a SortingGroup to the shared unit and switch AttackComponent to Spear.
        Unit(name, typeof(SortingGroup)).GetComponent<AttackComponent>().Attack = AttackComponent.AttackType.Spear;
    }

    /// <summary>
    /// Builds the part that heroes and enemies share. The four base types (Visual, Animator,
    /// BoxCollider2D, AttackComponent) are always requested before the caller's extra types.
    /// </summary>
    private static GameObject Unit(string name, params Type[] components)
    {
        var types = new List<Type> { typeof(Visual), typeof(Animator), typeof(BoxCollider2D), typeof(AttackComponent) };
        types.AddRange(components);
        var root = Engine.Declare(name, types.ToArray());
        // Declares Idle as the start state, a move from any state into Attack on Attack, a return
        // to Idle after 0.5, and a StartEffect event in Attack at 0.2.
        root.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Idle")
            .Move(RuntimeAnimatorController.AnyState, "Attack", "Attack")
            .After("Attack", 0.5f, "Idle")
            .Event("Attack", "StartEffect", "Attack", 0.2f);

        PrefabComponent(root.GetComponent<AttackComponent>(), "AttackComponent");
        Engine.Declare(name + "/Unit-Container", typeof(SpriteRenderer));

        // Declares five anchor points under Poi: bar sits at local height 1.2, and the other four
        // sit at 0.5.
        foreach (var poi in new[] { "bar", "center", "impact", "ui", "info" })
        {
            Engine.Declare(name + "/Poi/" + poi).transform.localPosition = new Vector3(0f, poi == "bar" ? 1.2f : 0.5f, 0f);
        }

        return root;
    }

    private static void HpBar()
    {
        Engine.Declare("HpBar", typeof(HpBarComponent), typeof(Animator), typeof(SortingGroup));
    }

    private static void UnitUi()
    {
        // Stores unitsCountText and timer on the UiComponent by field name.
        var ui = Engine.Declare("UnitUi", typeof(UiComponent)).GetComponent<UiComponent>();
        Part<TextMeshPro>(ui, "unitsCountText", "UnitUi/unitsCountContainer/unitsCountText");
        Part<TextMeshPro>(ui, "timer", "UnitUi/evolutionUi/timer");

        // Creates three star labels, star0 to star2, each showing an asterisk; their container is
        // stored as starsContainer after they are declared.
        for (int i = 0; i < 3; i++)
        {
            Engine.Declare("UnitUi/evolutionUi/starsContainer/star" + i, typeof(TextMeshPro)).GetComponent<TextMeshPro>().text = "*";
        }

        Engine.Set(ui, "starsContainer", Engine.Declare("UnitUi/evolutionUi/starsContainer"));
    }

    private static void KnockOut()
    {
        var knockOut = Engine.Declare("KnockOut", typeof(KnockOutComponent), typeof(SortingGroup)).GetComponent<KnockOutComponent>();
        Part<TextMeshPro>(knockOut, "timerText", "KnockOut/visualContainer/timerText");
    }

    private static void ArrowReward()
    {
        // The reward moves linearly over 0.3 in local coordinates. Its Icon is assigned directly
        // on ArrowRewardItem rather than by field name.
        var root = Engine.Declare("Reward", typeof(RectTransform), typeof(ArrowRewardItem), typeof(RelativeMoveAnimation), typeof(Animator));
        Linear(root.GetComponent<RelativeMoveAnimation>(), 0.3f);
        Engine.Set(root.GetComponent<RelativeMoveAnimation>(), "useLocalPosition", true);
        root.GetComponent<ArrowRewardItem>().Icon = Engine.Declare("Reward/Icon", typeof(Image)).GetComponent<Image>();
    }

    private static void HireItem()
    {
        Engine.Declare("HireItem", typeof(RectTransform), typeof(HireItem));
        // Each hire item gets a full six-resource cost panel.
        ResourcePanel("HireItem/hireCostPanel");
    }

    private static void WaveItem()
    {
        Engine.Declare("WaveItem", typeof(RectTransform), typeof(WaveItem));
    }

    /// <summary>
    /// Builds a one-shot effect: an Animator, then any extra component types, and a controller that
    /// starts in Play, moves to Done after the given length and runs EffectFinishedSMB there. For
    /// example, spearAttackEffect passes 0.5, so it reaches Done after 0.5 instead of 1.
    /// </summary>
    private static GameObject Effect(string name, float length, params Type[] components)
    {
        var types = new List<Type> { typeof(Animator) };
        types.AddRange(components);
        var effect = Engine.Declare(name, types.ToArray());

        effect.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Play")
            .After("Play", length, "Done")
            .Behaviour<EffectFinishedSMB>("Done");
        return effect;
    }

    private static void BumpEffect()
    {
        // All three axes get the same curve, so the scale stays uniform: 1 at time 0, 1.2 at 0.1,
        // and back to 1 at 0.2.
        var scale = Engine.Declare("bumpEffect", typeof(RelativeScaleAnimation)).GetComponent<RelativeScaleAnimation>();

        foreach (var curve in new[] { "curveX", "curveY", "curveZ" })
        {
            Engine.Set(scale, curve, new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.1f, 1.2f), new Keyframe(0.2f, 1f)));
        }
    }

    private static void BossRewardEffect()
    {
        // A linear move of (0, 3, 0) over 0.5, with DestroyAfterFinish set on the animation.
        var move = Engine.Declare("bossRewardEffect", typeof(RelativeMoveAnimation)).GetComponent<RelativeMoveAnimation>();
        Engine.Declare("bossRewardEffect/icon", typeof(SpriteRenderer));
        Linear(move, 0.5f);
        Engine.Set(move, "direction", new Vector3(0f, 3f, 0f));
        move.DestroyAfterFinish = true;
    }

    private static void BossIntroduction()
    {
        // Uses Effect with a length of 2, then adds PlayShake1 on Play and PlayShake2 on Done to
        // the controller that Effect assigned, without reassigning it.
        var intro = Effect("bossIntroduction", 2f, typeof(BossIntroduction));
        intro.GetComponent<Animator>().runtimeAnimatorController
            .Event("Play", "PlayShake1")
            .Event("Done", "PlayShake2");

        foreach (var shake in new[] { "cameraShake1", "cameraShake2" })
        {
            // Both camera shakes start disabled.
            Engine.Declare("bossIntroduction/" + shake, typeof(CameraShake)).GetComponent<CameraShake>().enabled = false;
        }

        Engine.Declare("bossIntroduction/bossName", typeof(TextMeshPro));
    }

    private static RuntimeAnimatorController ManagementPanel()
    {
        // Three states, starting in InitialClosed. Show opens from either closed state, and Hide
        // closes only from Open. ManagementSmb sits on all three states, and Open and Closed raise
        // OnAnimationEvent with Open or Close.
        return new RuntimeAnimatorController("InitialClosed")
            .Move("InitialClosed", "Show", "Open")
            .Move("Closed", "Show", "Open")
            .Move("Open", "Hide", "Closed")
            .Behaviour<ManagementSmb>("InitialClosed", "Open", "Closed")
            .Event("Open", "OnAnimationEvent", "Open")
            .Event("Closed", "OnAnimationEvent", "Close");
    }

    /// <summary>
    /// Declares the panel and then, for each name in ResourcePanel order, an item with icon and
    /// value children; for hireCostPanel this gives paths such as HireItem/hireCostPanel/fire/icon.
    /// </summary>
    private static void ResourcePanel(string path)
    {
        Engine.Declare(path, typeof(ResourcePanel));

        foreach (var resource in ResourceNames)
        {
            Engine.Declare(path + "/" + resource, typeof(ResourceItem));
            Engine.Declare(path + "/" + resource + "/icon", typeof(Image));
            Engine.Declare(path + "/" + resource + "/value", typeof(TextMeshProUGUI));
        }
    }

    private static void Badge(string path)
    {
        var badge = Engine.Declare(path + "/notificationContainer", typeof(TextMeshProUGUI));
        badge.GetComponent<TextMeshProUGUI>().text = "!";
    }

    /// <summary>
    /// The curve runs straight from (0,0) to (1,1), so distance grows evenly over the given
    /// duration.
    /// </summary>
    private static void Linear(RelativeMoveAnimation move, float duration)
    {
        Engine.Set(move, "distanceCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
        Engine.Set(move, "duration", duration);
    }

    /// <summary>
    /// Sets the id and marks the component as a prefab component; it is used for AttackComponent,
    /// EvolveComponent and ArtifactSingleSelector.
    /// </summary>
    private static void PrefabComponent(VisComponent component, string id)
    {
        component.Id = id;
        component.PrefabComponent = true;
    }

    /// <summary>
    /// Declares the path with component T, stores that component in the owner's named field and
    /// returns it. Callers can then keep configuring it, as with CheatWindow's slider, or share it,
    /// as with SurveyWindow's submit button.
    /// </summary>
    private static T Part<T>(object owner, string field, string path) where T : Component
    {
        var part = Engine.Declare(path, typeof(T)).GetComponent<T>();
        Engine.Set(owner, field, part);
        return part;
    }
}

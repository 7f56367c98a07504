/*
 * Builds unit visuals from prefabs through the resource service resolved at Awake, and loads icon
 * and background sprites. CreateVisual is the shared path: it instantiates the prefab, names it by
 * id, initializes it with this factory and the battle visual, and attaches point, effector and HP
 * bar components. Bosses and dummies run PostInit on their components before returning. Dummies
 * first add a dummy component and an HP component seeded with the given hp. Team units gain UI and
 * knock-out components and are returned without PostInit.
 */
using Brivabex;
using Brivabex.Sl;
using Idle.Battle;
using Idle.User;
using UnityEngine;

namespace Idle.Vis
{
    public class VisualFactory : MonoGod
    {
        [SerializeField] private GameObject hpBarPrefab;
        [SerializeField] private GameObject uiPrefab;
        [SerializeField] private GameObject knockOutPrefab;

        private IResource resources;

        protected override void AwakeMe()
        {
            // Every loader below uses this field, so no factory method works before Awake has run.
            resources = Root.Instance.Services.Resolve<IResource>();
        }

        public Visual CreateTeamUnit(UnitInstance unit, IBattle battle)
        {
            // The prefab is chosen by the unit definition's Visual name, and the object is named
            // by the unit id.
            var visual = CreateVisual(unit.Definition.Visual, unit.Id);
            visual.Components.Add(UiComponent.Create("UiComponent", visual, uiPrefab));
            visual.Components.Add(KnockOutComponent.Create("KnockOut", visual, knockOutPrefab));
            return visual;
        }

        public Visual CreateBoss(string visual)
        {
            var boss = CreateVisual(visual, visual);
            boss.Components.PostInit();
            return boss;
        }

        public Visual CreateDummy(string visual, double hp)
        {
            var dummy = CreateVisual(visual, visual);
            dummy.Components.Add(DummyComponent.Create("Dummy", dummy));
            var hpComponent = HpComponent.Create("Hp", dummy);
            // The starting HP is set before the component is added and before PostInit runs on the
            // dummy's components.
            hpComponent.SetInitialHp(hp);
            dummy.Components.Add(hpComponent);
            dummy.Components.PostInit();
            return dummy;
        }

        public Sprite LoadIcon(string name)
        {
            return resources.Load<Sprite>("Sprites/Icons/" + name);
        }

        public Sprite LoadResourceIcon(string name)
        {
            return resources.Load<Sprite>("Sprites/Resources/" + name);
        }

        public Sprite LoadEnvironmentBg(int fightIndex)
        {
            // The path is the environments folder plus the name the session helper gives for this
            // fight index.
            return resources.Load<Sprite>(PathConst.EnvironmentsPath + Root.Instance.Session.Helper.GetFightEnvironment(fightIndex));
        }

        private Visual CreateVisual(string visualName, string id)
        {
            var prefab = resources.Load<GameObject>(PathConst.UnitVisualPath + visualName);
            var visual = resources.MakeInstance(prefab).GetComponent<Visual>();
            visual.name = id;
            visual.Id = id;
            visual.Init(new Visual.VisualContext { Factory = this, BattleVisual = BattleVisual.Instance });
            visual.Components.Add(PoiComponent.Create("Poi", visual));
            visual.Components.Add(VisualEffectorComponent.Create("VisualEffector", visual));
            visual.Components.Add(HpBarComponent.Create("HpBar", visual, hpBarPrefab));
            return visual;
        }
    }
}

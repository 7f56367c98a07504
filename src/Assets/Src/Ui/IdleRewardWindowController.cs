/*
 * Builds and shows the idle reward window. The static Show loads the window prefab, instantiates
 * it, calls Init with the idle duration and reward, and then places the window under the object
 * tagged "canvas". Init fills the view's wave-count and idle-time texts, spawns one reward item
 * for each resource with a positive amount, and starts the view's staggered reveal coroutine.
 * Collect clicks raised by the view come back here only to close the window through the view's
 * animator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Brivabex.Sl;
using Idle.Vis;
using Idle.Data;

namespace Idle.Ui
{
    [RequireComponent(typeof(IdleRewardWindowView))]
    public class IdleRewardWindowController : Brivabex.MonoGod
    {
        [SerializeField] private IdleRewardWindowView view;
        [SerializeField] private IdleRewardItem rewardItemPrefab;

        private IAds ads;
        private IText textMan;
        private IResource resMan;
        private VisualFactory visualFactory;

        public static void Show(long idleTime, IdleReward idleReward)
        {
            GameObject prefab = Root.Instance.Services.Resolve<IResource>().Load<GameObject>("Prefabs/Ui/IdleRewardWindow");
            GameObject go = Root.Instance.Services.Resolve<IResource>().MakeInstance(prefab);

            // Init uses textMan, resMan and visualFactory, which only AwakeMe sets, so AwakeMe
            // must have run on the new instance before this call.
            go.GetComponent<IdleRewardWindowController>().Init(idleTime, idleReward);

            // The window goes under the canvas last, so it draws above the other canvas children,
            // and its local position and scale are reset after reparenting.
            go.transform.SetParent(GameObject.FindGameObjectWithTag("canvas").transform);
            go.transform.SetAsLastSibling();
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            ((RectTransform)go.transform).offsetMax = Vector3.one;
            ((RectTransform)go.transform).offsetMin = Vector3.zero;
        }

        protected override void AwakeMe()
        {
            visualFactory = BattleVisual.Instance.factory;

            ads = Root.Instance.Services.Resolve<IAds>();
            textMan = Root.Instance.Services.Resolve<IText>();
            resMan = Root.Instance.Services.Resolve<IResource>();
            // The view only raises the click, and this controller decides what collecting does.
            view.CollectClicked += HandleCollect;
        }

        public void Init(long idleTime, IdleReward reward)
        {
            string waves = string.Empty;

            // One wave takes the singular text key and more than one takes the plural. Zero or
            // negative counts print "0" with the plural, so FightsJumped 3 gives "3 " plus the
            // STR_WAVES text.
            if (reward.FightsJumped == 1)
            {
                waves = reward.FightsJumped + " " + textMan.GetText("STR_WAVE");
            }
            else if (reward.FightsJumped > 1)
            {
                waves = reward.FightsJumped + " " + textMan.GetText("STR_WAVES");
            }
            else
            {
                waves = 0 + " " + textMan.GetText("STR_WAVES");
            }

            view.SetStagesText(waves);
            // idleTime is read as milliseconds.
            view.SetIdleText(TimeUtils.GetTimeFormatForIdle(TimeSpan.FromMilliseconds(idleTime)));

            List<KeyValuePair<string, double>> items = reward.Resources.GetResourcesAsList();

            for (int i = 0; i < items.Count; i++)
            {
                // Resources with zero or negative amounts get no item, so only earned resources
                // appear.
                if (items[i].Value > 0)
                {
                    IdleRewardItem rewardItem = resMan.MakeInstance(rewardItemPrefab);
                    rewardItem.SetIcon(visualFactory.LoadResourceIcon(items[i].Key));
                    rewardItem.SetCounter(NumberUtils.ConvertToSuffixNotation(items[i].Value, false, 1));
                    view.AddRewardItem(rewardItem); 
                }
            }

            StartCoroutine(view.PlayRewardPlacementAnimation());
        }

        private void HandleCollect()
        {
            view.Close();
        }

        void OnApplicationQuit()
        {
            // The "supressIdleResolve" pref key is deleted when the application quits, so it does
            // not carry over into the next run.
            Root.Instance.Services.Resolve<Brivabex.IPrefs>().DeleteKey("supressIdleResolve");
        }
    }
}

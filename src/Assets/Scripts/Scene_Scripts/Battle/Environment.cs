/*
 * Holds the battle scene layout and places visuals into it. AwakeMe finds the boss slots, unit
 * slots and dummy path by fixed scene paths and hides their placeholder sprites, so it must run
 * before any Add method. Units and bosses are reparented into slot transforms and get a
 * SortingGroup ordered like their slot. Dummies go under one container and alternate between two
 * heights.
 */
using Brivabex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Idle.Vis
{
    public class Environment : MonoGod
    {
        [SerializeField]
        SpriteRenderer background;

        [SerializeField]
        float dummyYOffset;

        [SerializeField]
        private Transform poisTr;

        List<Transform> unitContainer;
        List<Transform> bossContainer;
        Transform dummyContainer;
        [NonSerialized]
        public Transform dummyStart, dummyEnd;

        protected override void AwakeMe()
        {

            // GameObject.Find needs these exact hierarchy paths to exist and be active at wake
            // time.
            var bossRoot = GameObject.Find("SlotsContainer/Boss").transform;
            var unitRoot = GameObject.Find("SlotsContainer/Unit").transform;

            dummyContainer = GameObject.Find("DummyPath/Container").transform;
            dummyStart = GameObject.Find("DummyPath/Container/Start").transform;
            dummyEnd = GameObject.Find("DummyPath/Container/End").transform;

            unitContainer = new List<Transform>();
            bossContainer = new List<Transform>();

            // Unit slots start inactive and are only activated when a visual is placed in them.
            for (int i = 0; i < unitRoot.childCount; i++)
            {
                var container = unitRoot.GetChild(i);
                unitContainer.Add(container);

                container.gameObject.SetActive(false);
                container.GetComponent<SpriteRenderer>().enabled = false;
            }

            // Boss slots stay active; only their placeholder sprite is hidden.
            for (int i = 0; i < bossRoot.childCount; i++)
            {
                var container = bossRoot.GetChild(i);
                bossContainer.Add(bossRoot.GetChild(i));
                container.GetComponent<SpriteRenderer>().enabled = false;

            }

            dummyEnd.GetComponent<SpriteRenderer>().enabled = false;
        }

        /// <summary>
        /// Transform.Find looks among poisTr's children by name and returns null when nothing
        /// matches.
        /// </summary>
        public Transform GetPoi(string name) 
        {
            return poisTr.Find(name);
        }

        public void AddDummy(Visual visual)
        {
            visual.transform.SetParent(dummyContainer);


            // SetParent made the visual the last child, so its sibling index counts earlier
            // dummies: index 0 gives -1, shifting it down by dummyYOffset with sortingOrder 1;
            // index 1 gives 0, keeping the start position with sortingOrder 0.
            var modifier = visual.gameObject.transform.GetSiblingIndex() % 2 - 1;
            visual.transform.position = dummyStart.position + new Vector3(0f, dummyYOffset, 0f) * modifier;
            visual.GetRequiredComponent<SortingGroup>().sortingOrder = modifier*(-1) ;
        }

        /// <summary>
        /// Only the first boss slot is used; the visual is mirrored by negating its x scale.
        /// </summary>
        public void AddBoss(Visual visual)
        {
            bossContainer[0].gameObject.SetActive(true);
            visual.transform.SetParent(bossContainer[0]);
            visual.transform.localPosition = Vector3.zero;

            visual.transform.SetLocalScaleX(-1f * visual.transform.localScale.x);
            visual.gameObject.AddComponent<SortingGroup>().sortingOrder = bossContainer[0].gameObject.GetRequiredComponent<SortingGroup>().sortingOrder;
        }

        /// <summary>
        /// Requires no more visuals than unit slots; visual i goes into slot i.
        /// </summary>
        public void AddUnits(List<Visual> visuals)
        {
            for (int i = 0; i < visuals.Count; i++)
            {
                unitContainer[i].gameObject.SetActive(true);
                // SetParent keeps world scale and so changes local scale; restoring it keeps the
                // visual's own local scale.
                var localScale = visuals[i].transform.localScale;
                visuals[i].transform.SetParent(unitContainer[i]);
                visuals[i].transform.localPosition = Vector3.zero;
                visuals[i].transform.localScale = localScale;
                visuals[i].gameObject.AddComponent<SortingGroup>().sortingOrder = unitContainer[i].gameObject.GetRequiredComponent<SpriteRenderer>().sortingOrder;
            }
        }

        public void SetEnvironment(Sprite sprite)
        {
            background.sprite = sprite;
        }

        public void AddNewUnit(Visual visual)
        {
            // Picks the first empty slot; FindIndex yields -1 when every slot has a child, so an
            // empty slot must exist.
            var index = unitContainer.FindIndex(x => x.childCount == 0);

            var localScale = visual.transform.localScale;
            visual.transform.SetParent(unitContainer[index]);
            visual.transform.localPosition = Vector3.zero;
            visual.transform.localScale = localScale;
            unitContainer[index].gameObject.SetActive(true);
            visual.gameObject.AddComponent<SortingGroup>().sortingOrder = unitContainer[index].gameObject.GetRequiredComponent<SpriteRenderer>().sortingOrder;
        }
    }
}

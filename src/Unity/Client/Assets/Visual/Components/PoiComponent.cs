/*
 * Resolves named anchor transforms for a visual. GetPoi checks the serialized list first, then the
 * child path "Poi/<name>", and asserts with the visual id when neither finds anything. Create
 * reuses a PoiComponent found anywhere under the visual before adding a new one to its root.
 */
using Brivabex;
using UnityEngine;
using System.Collections.Generic;

namespace Idle.Vis
{
    public class PoiComponent : VisComponent
    {
        [SerializeField] private List<Transform> transformList;
        
        private const string PoiLocationInsideVisual = "Poi";

        protected override void AwakeMe()
        {
            // Makes sure the later Find call has a list to search when none was serialized.
            if (transformList == null)
            {
                transformList = new List<Transform>();
            }
        }

        public static PoiComponent Create(string id, Visual visual)
        {
            PoiComponent comp = visual.gameObject.GetComponentInChildren<PoiComponent>();
            if (comp == null)
            {
                comp = visual.gameObject.AddComponent<PoiComponent>();
            }
            comp.CreateInit(visual, id);

            return comp;
        }

        public Transform GetPoi(string name)
        {
            // The first entry whose name matches wins.
            Transform foundTransform = transformList.Find(x => x.name == name);

            if (foundTransform == null)
            {
                // For example, "impact" is looked up as "Poi/impact".
                foundTransform = Visual.transform.Find(PoiLocationInsideVisual + "/" + name);
            }

            Dbg.Get().Assert(foundTransform != null, "No transform named " + name + " found in visual " + Visual.Id);
            // Can still return null after the assertion, so callers receive whatever was found.
            return foundTransform;
        }

    }
}

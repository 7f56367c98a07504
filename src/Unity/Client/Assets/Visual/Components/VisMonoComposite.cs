/*
 * A serialized tree of VisComponents. FindComponent searches it depth-first by Id, and SetEnabled
 * and PostInit are forwarded to each direct child, which recurse through nested composites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Idle.Vis
{
    public class VisMonoComposite : VisComponent
    {
        [SerializeField] private List<VisComponent> Components;

        public T FindComponent<T>(string id, bool required = false) where T : VisComponent
        {
            for (int i = 0; i < Components.Count; i++)
            {
                if (Components[i].Id == id)
                {
                    // The first Id match wins, and each entry is checked before its children are
                    // searched. A match of the wrong type throws InvalidCastException on this
                    // cast.
                    return (T)Components[i];
                }

                VisMonoComposite composite = Components[i] as VisMonoComposite;

                if (composite != null)
                {
                    // Nested searches are not required, so only the outermost call throws for a
                    // missing Id.
                    T foundCompo = composite.FindComponent<T>(id);

                    if (foundCompo != null)
                    {
                        return foundCompo;
                    }
                }
            }

            if (required)
            {
                throw new Exception("No such component " + id + " found on " + Visual.name);
            }

            return null;
        }

        public void Add(VisComponent component)
        {
            // The list is created lazily when nothing was serialized, for example on a composite
            // built at runtime.
            if (Components == null)
            {
                Components = new List<VisComponent>();
            }
            
            Components.Add(component);
        }

        public override void SetEnabled(bool enabled)
        {
            for (int i = 0; i < Components.Count; i++)
            {
                Components[i].SetEnabled(enabled);
            }
        }

        public override void PostInit()
        {
            for (int i = 0; i < Components.Count; i++)
            {
                Components[i].PostInit();
            }
        }

        protected override void CustomCreateInit(Visual visual)
        {
            
        }
    }
}

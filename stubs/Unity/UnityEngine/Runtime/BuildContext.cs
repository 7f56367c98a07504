// Stand-in for Unity: a scene or prefab being declared by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class BuildContext
    {
        internal readonly bool isPrefab;
        internal readonly List<GameObject> objects = new List<GameObject>();
        internal readonly List<GameObject> declared = new List<GameObject>();
        internal readonly List<Component> pendingFill = new List<Component>();

        internal BuildContext(bool isPrefab)
        {
            this.isPrefab = isPrefab;
        }
    }
}

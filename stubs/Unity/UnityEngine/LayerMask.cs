// Stand-in for Unity: the names of the built-in layers.
namespace UnityEngine
{
    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default":
                    return 0;
                case "TransparentFX":
                    return 1;
                case "Ignore Raycast":
                    return 2;
                case "Water":
                    return 4;
                case "UI":
                    return 5;
                // Project-defined layer names give -1 here, unlike in Unity.
                default:
                    return -1;
            }
        }
    }
}

/*
 * Selection marker on a visual: a circle object is shown or hidden. SetActive toggles the visual's
 * box, not the GameObject.
 */
using UnityEngine;

namespace Idle.Vis
{
    public class ArtifactSingleSelectorComponent : VisComponent
    {
        [SerializeField] private GameObject circle;

        public void SetCircleActive(bool active)
        {
            circle.SetActive(active);
        }

        public void Deselect()
        {
            SetCircleActive(false);
        }

        public void SetActive(bool active)
        {
            Visual.GetBox().enabled = active;
        }
    }
}

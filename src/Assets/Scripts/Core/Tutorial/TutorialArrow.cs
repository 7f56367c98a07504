/*
 * Moves the arrow to a linked GameObject's position in LateUpdate, which runs after the frame's
 * Update moves. Unlinking stops the following, and so does destroying the target, because Unity's
 * null check treats destroyed objects as null.
 */
using UnityEngine;

namespace Idle.Tutorial
{
    public class TutorialArrow : Brivabex.MonoGod
    {
        private GameObject linkedToGameObject;

        public TutorialArrow()
        {
        }

        public void LinkToObject(GameObject go)
        {
            this.linkedToGameObject = go;
        }

        public void UnlinkFromGameObject()
        {
            this.linkedToGameObject = null;
        }

        private void LateUpdate()
        {
            if (this.linkedToGameObject != null)
            {
                this.transform.position = this.linkedToGameObject.transform.position;
            }
        }
    }
}

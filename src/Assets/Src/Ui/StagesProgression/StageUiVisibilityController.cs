/*
 * Shows or hides the stage progression UI by enabling its Canvas, which stops drawing without
 * deactivating any GameObject.
 */
using UnityEngine;

namespace Idle.Ui
{
    public class StageUiVisibilityController : Brivabex.MonoGod
    {
        [SerializeField] private Canvas canvas;

        public void SetVisible(bool visible)
        {
            canvas.enabled = visible;
        }
    }
}

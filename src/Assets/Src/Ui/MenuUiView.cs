/*
 * Shows a version identifier string and toggles the reset button. It keeps no state beyond its
 * serialized references.
 */
using TMPro;
using UnityEngine;

namespace Idle.Ui
{
    public class MenuUiView : Brivabex.MonoGod
    {
        [SerializeField] private TextMeshProUGUI versionIdentifier;
        [SerializeField] private Brivabex.Ui.CmButton resetButton;

        public void SetWorldInfo(string versionIdentifier)
        {
            this.versionIdentifier.text = versionIdentifier;
        }

        public void SetResetButtonActive(bool active)
        {
            resetButton.gameObject.SetActive(active);
        }
    }
}

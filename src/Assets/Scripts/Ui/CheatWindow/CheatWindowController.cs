/*
 * Opens a debug window that first closes an open options window, then builds itself from a prefab
 * and attaches to a scene canvas. It uses the same steps as the agreement window. The handlers
 * hold no state besides the view. Each doubling handler forwards one fixed resource key to Cheat.
 * HandleMaxAll calls one method with no arguments, and HandleSetFight reads a level number from
 * the view's input field.
 */
using Brivabex;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle.Battle;
using UnityEngine;

namespace Idle.Ui
{
    [RequireComponent(typeof(CheatWindowView))]
    public class CheatWindowController : MonoGod
    {
        [SerializeField] private CheatWindowView view;

        public static void Show()
        {
            // Only the first options window that is found gets closed, so two windows don't stack.
            var otherMenu = FindObjectOfType<OptionsWindowView>();
            if (otherMenu != null)
            {
                otherMenu.Close();
            }

            var prefab = Root.Instance.Services.Resolve<IResource>().Load<GameObject>("Prefabs/Ui/CheatWindow");
            var instance = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(prefab);
            instance.GetComponent<CheatWindowController>().Init();

            // A Canvas must exist in the scene for this reparenting to succeed.
            instance.transform.SetParent(FindObjectOfType<Canvas>().transform);
            instance.transform.SetAsLastSibling();
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            (instance.transform as RectTransform).offsetMax = Vector3.one;
            (instance.transform as RectTransform).offsetMin = Vector3.zero;
        }

        public void Init()
        {
        }

        public void HandleDoubleGold()
        {
            // The doubling handlers differ only in this literal key passed to Cheat.
            Cheat.DoubleResources("gold");
        }

        public void HandleDoubleFire()
        {
            Cheat.DoubleResources("fire");
        }

        public void HandleDoubleWater()
        {
            Cheat.DoubleResources("water");
        }

        public void HandleDoubleAir()
        {
            Cheat.DoubleResources("air");
        }

        public void HandleDoubleEther()
        {
            Cheat.DoubleResources("ether");
        }

        public void HandleDoubleMind()
        {
            Cheat.DoubleResources("mind");
        }

        public void HandleDoubleSpirit()
        {
            Cheat.DoubleResources("spirit");
        }

        public void HandleMaxAll()
        {
            Cheat.MaxAllResources();
        }

        public void HandleSetFight()
        {
            string level = view.GetFightInputFieldValue();
            // Text that isn't a whole int, such as "", "12a" or a value beyond int range, is
            // ignored with no feedback. "7" jumps to level 7, and "-3" also parses and is passed
            // through.
            if (int.TryParse(level, out int fight))
            {
                Cheat.JumpToLevel(fight);
            }
        }

        public void HandleClose()
        {
            view.Close();
        }
    }
}

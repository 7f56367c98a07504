/*
 * Builds the tutorial layer under Canvas/Tutorial. One object carries the manager, the step
 * processor, Tools, and the trigger, action and condition factories. A WizardDialog child holds
 * matching left and right lists of wizard images, bubbles, texts and tap prompts. The overlay,
 * arrow and touch-blocker objects start inactive. Tools receives the arrow and a list of two
 * GameUi buttons.
 */
using System.Collections.Generic;
using Brivabex.Ui;
using Idle.Tutorial;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Tables
{
    private static void Tutorial()
    {
        var tools = Engine.Declare("Canvas/Tutorial", typeof(TutorialManager), typeof(Tools), typeof(TutorialStepProcessor),
            typeof(TriggerFactory), typeof(ActionFactory), typeof(ConditionFactory)).GetComponent<Tools>();
        var dialog = Engine.Declare("Canvas/Tutorial/Dialog", typeof(WizardDialog), typeof(Animator)).GetComponent<WizardDialog>();
        // Starts Hidden, with Show and Hide triggers from any state; Shown sets the root child
        // active, which pairs with root being switched off at the end.
        dialog.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Hidden")
            .Move(RuntimeAnimatorController.AnyState, "Show", "Shown")
            .Move(RuntimeAnimatorController.AnyState, "Hide", "Hidden")
            .SetActive("Shown", "root", true);
        var root = Engine.Declare("Canvas/Tutorial/Dialog/root");
        Engine.Set(dialog, "root", root);
        // Each list holds index 0 for the left side and index 1 for the right, in the same order
        // across wizards, bubbles, texts and tapToContinuTexts.
        Engine.Set(dialog, "wizards", new List<Image>
        {
            Engine.Declare("Canvas/Tutorial/Dialog/root/wizardLeft", typeof(Image)).GetComponent<Image>(),
            Engine.Declare("Canvas/Tutorial/Dialog/root/wizardRight", typeof(Image)).GetComponent<Image>()
        });
        Engine.Set(dialog, "bubbles", new List<Image>
        {
            Engine.Declare("Canvas/Tutorial/Dialog/root/bubbleLeft", typeof(Image)).GetComponent<Image>(),
            Engine.Declare("Canvas/Tutorial/Dialog/root/bubbleRight", typeof(Image)).GetComponent<Image>()
        });
        Engine.Set(dialog, "texts", new List<TextMeshProUGUI>
        {
            Engine.Declare("Canvas/Tutorial/Dialog/root/bubbleLeft/text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>(),
            Engine.Declare("Canvas/Tutorial/Dialog/root/bubbleRight/text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>()
        });
        Engine.Set(dialog, "tapToContinuTexts", new List<TextMeshProUGUI>
        {
            Engine.Declare("Canvas/Tutorial/Dialog/root/bubbleLeft/tapToContinue", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>(),
            Engine.Declare("Canvas/Tutorial/Dialog/root/bubbleRight/tapToContinue", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>()
        });

        foreach (var hidden in new[] { "blackoverlay", "circle", "swipeAnim" })
        {
            Engine.Declare("Canvas/Tutorial/" + hidden).SetActive(false);
        }

        Engine.Declare("Canvas/Tutorial/touchBlockLayer", typeof(CmButton)).SetActive(false);
        Engine.Declare("Canvas/Tutorial/arrow", typeof(Canvas), typeof(TutorialArrow)).SetActive(false);
        Engine.Set(tools, "arrow", Engine.Declare("Canvas/Tutorial/arrow"));
        Engine.Set(tools, "registeredObjects", new List<GameObject>
        {
            Engine.Declare("Canvas/GameUi/hireButton"),
            Engine.Declare("Canvas/GameUi/fightBossContainer/fightBossButton")
        });
        // Deactivated last, after its children are declared and stored on the dialog.
        root.SetActive(false);
    }
}

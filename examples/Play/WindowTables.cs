/*
 * Registers the window prefabs and their item prefabs: the options, survey, idle reward and cheat
 * windows, all built on the shared Window helper, plus survey item, survey answer and idle reward
 * item entries. Keys follow two patterns: Prefabs/Ui paths for whole windows and Type.field
 * strings for item prefabs.
 */
using Brivabex.Ui;
using Cm.Data.Survey;
using Idle.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Tables
{
    static partial void RegisterWindows()
    {
        Engine.Prefabs["Prefabs/Ui/OptionsWindow"] = () => Window("OptionsWindow", typeof(OptionsWindowController));
        Engine.Prefabs["Prefabs/Ui/SurveyWindow"] = SurveyWindow;
        Engine.Prefabs["SurveyController.itemPrefab"] = () => Engine.Declare("SurveyItem", typeof(RectTransform), typeof(SurveyItem));
        Engine.Prefabs["SurveyItem.answerPrefab"] = SurveyAnswer;
        Engine.Prefabs["Prefabs/Ui/IdleRewardWindow"] = IdleRewardWindow;
        Engine.Prefabs["IdleRewardWindowController.rewardItemPrefab"] = () => Engine.Declare("IdleRewardItem", typeof(RectTransform), typeof(IdleRewardItem));
        Engine.Prefabs["Prefabs/Ui/CheatWindow"] = CheatWindow;
    }

    private static void SurveyWindow()
    {
        var window = Window("SurveyWindow", typeof(SurveyWindowController));
        // A second Declare on the SurveyWindow path adds the SurveyController. The submit button
        // is then stored on both the view and this controller, so both hold the same CmButton.
        var survey = Engine.Declare("SurveyWindow", typeof(SurveyController)).GetComponent<SurveyController>();
        var submit = Part<CmButton>(window.GetComponent<SurveyWindowView>(), "submitButton", "SurveyWindow/content/submitButton");
        Engine.Set(survey, "submitButton", submit);
    }

    private static void SurveyAnswer()
    {
        // Each answer is a Toggle with a TMP label child.
        Engine.Declare("Answer", typeof(RectTransform), typeof(Toggle));
        Engine.Declare("Answer/label", typeof(TextMeshProUGUI));
    }

    private static void IdleRewardWindow()
    {
        var view = Window("IdleRewardWindow", typeof(IdleRewardWindowController)).GetComponent<IdleRewardWindowView>();
        // Sets the view's initialPlacementDelay to 0.3 and its rewardPlacementDelay to 0.1.
        Engine.Set(view, "initialPlacementDelay", 0.3f);
        Engine.Set(view, "rewardPlacementDelay", 0.1f);
    }

    private static void CheatWindow()
    {
        var window = Window("CheatWindow", typeof(CheatWindowController));
        var cheat = window.GetComponent<CheatWindowController>();
        var slider = Part<Slider>(window.GetComponent<CheatWindowView>(), "slider", "CheatWindow/slider");
        // The slider range goes up to 5, with 1 as the starting value.
        slider.maxValue = 5f;
        slider.value = 1f;
        CheatButton("doubleGoldButton", cheat.HandleDoubleGold);
        CheatButton("doubleFireButton", cheat.HandleDoubleFire);
        CheatButton("doubleWaterButton", cheat.HandleDoubleWater);
        CheatButton("doubleAirButton", cheat.HandleDoubleAir);
        CheatButton("doubleEtherButton", cheat.HandleDoubleEther);
        CheatButton("doubleMindButton", cheat.HandleDoubleMind);
        CheatButton("doubleSpiritButton", cheat.HandleDoubleSpirit);
        CheatButton("maxAllButton", cheat.HandleMaxAll);
        CheatButton("setFightButton", cheat.HandleSetFight);
        // Unlike the other buttons, resetSpeed is handled by the view rather than the controller.
        CheatButton("resetSpeedButton", window.GetComponent<CheatWindowView>().HandleResetSpeed);
        CheatButton("closeButton", cheat.HandleClose);
    }

    /// <summary>
    /// Declares a CmButton under CheatWindow/ and subscribes the action to its onClick; the prefix
    /// is fixed, so this helper serves only the cheat window.
    /// </summary>
    private static void CheatButton(string name, UnityAction action)
    {
        Engine.Declare("CheatWindow/" + name, typeof(CmButton)).GetComponent<CmButton>().onClick.AddListener(action);
    }
}

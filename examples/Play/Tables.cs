/*
 * Register fills Engine.Scenes with the boot and menu builders and Engine.Prefabs with three
 * window prefabs, then calls RegisterBattle, RegisterWindows and RegisterDemo. Boot declares the
 * root service and state containers, a local server, UI sound and the boot canvas with its reset
 * button. Menu declares a canvas with a play button. Every window shares Window's RectTransform,
 * controller and open/close Animator, and Label gives buttons a CmText with a text id.
 */
using System;
using Brivabex;
using Brivabex.Idle;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle;
using Idle.Server.Local;
using Idle.Services;
using Idle.Sfx;
using Idle.Ui;
using Idle.Ui.Components;
using Net;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Tables
{
    public static void Register()
    {
        Engine.Scenes["boot"] = Boot;
        Engine.Scenes["menu"] = Menu;
        Engine.Prefabs["Prefabs/Ui/AgreementWindow"] = AgreementWindow;
        Engine.Prefabs["Prefabs/Ui/DialogWindow"] = DialogWindow;
        Engine.Prefabs["Prefabs/Ui/ScrollWindow"] = () => Window("ScrollWindow", typeof(ScrollWindowController));
        // These calls only store builders, so the order here matters only when two of them assign
        // the same key, in which case the later assignment wins.
        RegisterBattle();
        RegisterWindows();
        RegisterDemo();
    }

    static partial void RegisterBattle();

    static partial void RegisterWindows();

    static partial void RegisterDemo();

    private static void Boot()
    {
        Engine.Declare("Root", typeof(Root));
        Engine.Declare("Root/serviceContainer", typeof(TextService), typeof(AppStateManager), typeof(ResourceService),
            typeof(ExperimentService), typeof(IdleUnityAnalytics), typeof(Scheduler));
        Engine.Declare("Root/stateContainer");
        Engine.Declare("Root/LocalServer", typeof(LocalServer), typeof(ServerConnection));
        Engine.Declare("Root/UiSfx", typeof(UiSfxHandler), typeof(SfxEngine));
        Engine.Declare("Canvas", typeof(Canvas)).tag = "canvas";
        var boot = Engine.Declare("Canvas/BootUi", typeof(BootUiController), typeof(BootUiView));
        // The reset button's click goes straight to BootUiController.OnReset on the BootUi object.
        Engine.Declare("Canvas/BootUi/resetButton", typeof(CmButton)).GetComponent<CmButton>().onClick
            .AddListener(boot.GetComponent<BootUiController>().OnReset);
        // WorldSwitcher is declared but left inactive.
        Engine.Declare("Canvas/BootUi/WorldSwitcher").SetActive(false);
        Engine.Declare("EventSystem", typeof(EventSystem));
    }

    private static void Menu()
    {
        Engine.Declare("Canvas", typeof(Canvas)).tag = "canvas";
        var menu = Engine.Declare("Canvas/MenuUi", typeof(MenuUiController), typeof(MenuUiView));
        Engine.Declare("Canvas/MenuUi/PlayButton", typeof(CmButton)).GetComponent<CmButton>().onClick
            .AddListener(menu.GetComponent<MenuUiController>().OnPlayButton);
        Engine.Declare("EventSystem", typeof(EventSystem));
    }

    private static void AgreementWindow()
    {
        Window("AgreementWindow", typeof(AgreementWindowController));
        Label("AgreementWindow/agreeButton", "STR_AGREE");
        Label("AgreementWindow/exitButton", "STR_EXIT");
        Label("AgreementWindow/termsOfUseButton", "STR_TERMS_OF_USE");
        Label("AgreementWindow/privacyPolicyButton", "STR_PRIVACY_POLICY");
    }

    private static void DialogWindow()
    {
        var view = Window("DialogWindow", typeof(DialogWindowController)).GetComponent<DialogWindowView>();
        Engine.Set(view, "confirmButton", Engine.Declare("DialogWindow/oneButtonPanel/confirmButton", typeof(CmButton)).GetComponent<CmButton>());
        Engine.Set(view, "yesButton", Engine.Declare("DialogWindow/twoButtonsPanel/yesButton", typeof(CmButton)).GetComponent<CmButton>());
        Engine.Set(view, "noButton", Engine.Declare("DialogWindow/twoButtonsPanel/noButton", typeof(CmButton)).GetComponent<CmButton>());
        Label("DialogWindow/oneButtonPanel/confirmButton", "STR_OK");
        Label("DialogWindow/twoButtonsPanel/yesButton", "STR_YES");
        Label("DialogWindow/twoButtonsPanel/noButton", "STR_NO");
    }

    /// <summary>
    /// Adds a label child under the button with TMP text and a CmText whose textId is set to the
    /// given string.
    /// </summary>
    private static void Label(string button, string textId)
    {
        Engine.Set(Engine.Declare(button + "/label", typeof(TextMeshProUGUI), typeof(CmText)).GetComponent<CmText>(), "textId", textId);
    }

    private static GameObject Window(string name, Type controller)
    {
        // Starts in Open; a close trigger from any state moves to Closed, where EffectFinishedSMB
        // runs, the same end-state behaviour that Effect uses for Done.
        var window = Engine.Declare(name, typeof(RectTransform), controller, typeof(Animator));
        window.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Open")
            .Move(RuntimeAnimatorController.AnyState, "close", "Closed")
            .Behaviour<EffectFinishedSMB>("Closed");
        return window;
    }
}

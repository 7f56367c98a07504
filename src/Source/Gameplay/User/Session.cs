/*
 * Runs the game's startup and reacts to app lifecycle events. The Load coroutine runs a fixed
 * chain of steps: the terms-of-use gate, the texts download, the world download, a client
 * compatibility check, world conversion, local server setup, experiment setup, creation of events
 * and actions, and then StartGame. It reports failure through onFinished(false) at the first step
 * that fails. The pause and quit handlers save through the local server and start the idler, so
 * they rely on Load having found the server. Reset removes stored player progress keys.
 */
using Brivabex;
using Brivabex.Data;
using Idle.Data;
using Idle.Server;
using Idle.Server.Local;
using Idle.Ui;
using System;
using System.Collections;

namespace Idle.User
{
    public class Session : CmObject
    {
        /// <summary>
        /// Not set by the constructor; Load finds it in the scene, and until then the pause and
        /// quit handlers have no server to save through.
        /// </summary>
        private IServer localServer;
        private readonly ILoader worldLoader;
        private readonly ILoader textLoader;
        private readonly IWorldConverter worldConverter;
        private readonly IErrorHandler errorHandler;
        /// <summary>
        /// Holds the downloaded world until Load replaces it with the converted one, and stays null
        /// if the download gives no result.
        /// </summary>
        public Data.World World { get; private set; }

        public Player Player { get; private set; }
        public SessionEvents Events { get; private set; }
        public ISessionActions Actions { get; private set; }
        public IIdler Idler { get; private set; }
        public Helper Helper { get; private set; }

        /// <summary>
        /// Only stores dependencies and creates an empty Player; World, Events, Actions and Helper
        /// are set later by Load.
        /// </summary>
        public Session(ILoader worldLoader, ILoader textsLoader, IWorldConverter converter, IIdler idler, IErrorHandler errorHandler)
        {
            this.Idler = idler;
            this.worldLoader = worldLoader;
            this.textLoader = textsLoader;
            this.worldConverter = converter;
            this.errorHandler = errorHandler;

            this.Player = new Player();
        }

        /// <summary>
        /// Saves and starts idling only on entering pause; a call with paused false, on resume,
        /// does nothing.
        /// </summary>
        public void HandleApplicationPause(bool paused)
        {
            if (paused)
            {
                this.localServer.Save();
                this.Idler.StartIdle();
            }
        }

        public void HandleApplicationQuit()
        {
            this.localServer.Save();
            this.Idler.StartIdle();
        }

        /// <summary>
        /// Deletes three preference keys but keeps the terms-of-use key, so the agreement window
        /// does not appear again after a reset.
        /// </summary>
        public void HandleApplicationReset()
        {
            Root.Instance.Services.Resolve<IPrefs>().DeleteKey("player");
            Root.Instance.Services.Resolve<IPrefs>().DeleteKey("suspendTime");
            Root.Instance.Services.Resolve<IPrefs>().DeleteKey("tutorial");
        }

        /// <summary>
        /// Each nested coroutine is awaited before the next step. On an early exit, Events, Actions
        /// and Helper stay unset, so callers should read them only after onFinished(true).
        /// </summary>
        public IEnumerator Load(Action<bool> onFinished)
        {
            // On first run it shows the agreement window and yields one frame at a time; the only
            // way out of the loop is the window's callback storing the agreement.
            if (!Root.Instance.Services.Resolve<IPrefs>().HasKey("agreedtermsofuse"))
            {
                var agreed = false;
                AgreementWindowController.Show(() =>
                {
                    agreed = true;
                    Root.Instance.Services.Resolve<IPrefs>().Save("agreedtermsofuse", true);
                });
                while (!agreed)
                {
                    yield return 0;
                }
            }

            // texts stays null unless the loader's success callback runs; a null result ends
            // loading with false before the world is requested.
            Texts texts = null;
            yield return StartCoroutine(this.textLoader.Load<Texts>((result, json) => { texts = result; }, this.errorHandler.HandleDownloadDataError));
            if (texts == null)
            {
                onFinished(false);
                yield break;
            }

            Root.Instance.Services.Resolve<Brivabex.Sl.IText>().Load(texts);

            // The texts are already loaded, so the dialog below can show a localized message; a
            // null world ends loading the same way.
            yield return StartCoroutine(this.worldLoader.Load<Idle.Data.World>((result, json) => { World = result; }, this.errorHandler.HandleDownloadDataError));
            if (World == null)
            {
                onFinished(false);
                yield break;
            }

            // The compatibility check runs on the world before conversion. On failure the dialog's
            // callback opens the store link from that downloaded world.
            if (!ClientCompatibilityCheck.IsClientCompatibleWithWorld(World))
            {
                DialogWindowController.Show(Root.Instance.Services.Resolve<Brivabex.Sl.IText>().GetText("STR_UPDATE_CLIENT"), new DialogSettings(), 
                    () =>
                    {
                        UnityEngine.Application.OpenURL(World.Links.AndroidMarketUrl);
                    });
                onFinished(false);
                yield break;
            }

            // Convert world definitions into internal version
            this.World = this.worldConverter.Convert(this.World);

            // The server is found in the scene and initialized with the prefs and the converted
            // world before any action can reach it.
            this.localServer = UnityEngine.Object.FindObjectOfType<LocalServer>();
            yield return StartCoroutine(this.localServer.Initialize(Root.Instance.Services.Resolve<Brivabex.IPrefs>(), this.World));

            // Initialize experiment service
            Root.Instance.Services.Resolve<Brivabex.Sl.IExperimentService>().Init(this.World.Experiments);

            this.Events = new SessionEvents();
            // UserUpdater gets the same Events, Player and World instances that Session exposes,
            // so responses through this connection act on those objects.
            this.Actions = new ServerSessionActions(new LocalServerConnection(this.localServer, new UserUpdater(this.Events, this.Player, this.World)));

            ActionResponse response = null;
            // The result comes back through a callback; the loop yields one frame at a time until
            // a non-null response arrives.
            this.Actions.StartGame(resp => { response = resp; });
            while (response == null)
            {
                yield return 0;
            }
            
            // Lambdas let Helper read the current Player and World on every call instead of the
            // values at construction.
            this.Helper = new Helper(() => this.Player, () => this.World);
            onFinished(true);
        }
    }
}

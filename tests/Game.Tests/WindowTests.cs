/*
 * Tests menu windows: the idle reward after an absence, the survey, and the options window. The
 * constructor sends Console output to a StringWriter so that logged lines such as "[analytics]"
 * and "[open url]" can be searched. It then opens the menu, closes the first ScrollWindow and
 * marks the tutorial "Finished" so the tutorial stays out of the way. Dispose puts the console
 * back and disposes the run. xUnit builds a new instance for each test, so each one gets this
 * setup fresh.
 */
using System;
using System.Globalization;
using System.IO;
using Brivabex.Idle;
using Idle;
using Idle.Battle;
using Idle.Sfx;
using Idle.User;
using UnityEngine;
using Xunit;

public class WindowTests : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly GameRun run = new GameRun();

    public WindowTests()
    {
        Console.SetOut(output);
        run.ToMenu();
        run.Until(() => run.Shows("ScrollWindow"));
        run.Click("closeButton");
        PlayerPrefs.SetString("tutorial", "Finished");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        run.Dispose();
    }

    private static Session Session
    {
        get { return Root.Instance.Session; }
    }

    private static Player Client
    {
        get { return Session.Player; }
    }

    private static UnitInstance Unit(string id)
    {
        return Client.Team.Units.Find(x => x.Id == id);
    }

    /// <summary>
    /// Does nothing with the response, for setup and cheat actions whose result the test does not
    /// read.
    /// </summary>
    private static void Ok(EmptyResponse response)
    {
    }

    private static SfxEngine BattleSfx
    {
        get { return UnityEngine.Object.FindObjectOfType<BattleSfxHandler>().sfxEngine; }
    }

    /// <summary>
    /// The cases bracket the limits. A reward needs fight 15 or later and more than 30 seconds
    /// away, since 120 pays and 3 is too early. Recovery needs more than 120 seconds, with 7200
    /// enough.
    /// </summary>
    [Theory]
    [InlineData(15, 30, false, false)]
    [InlineData(3, 7200, false, true)]
    [InlineData(15, 120, true, false)]
    [InlineData(16, 7200, true, true)]
    public void PlayAfterAnAbsenceRewardsFromFight15AfterMinIdleTimeAndRecoversHPAfterTheRecoveryTime(int fight, int away, bool reward, bool recovered)
    {
        Session.Actions.SetFightCheat(fight, Ok);
        Session.Actions.SetUnitHP("knight", 1, Ok);
        Session.Actions.KnockOutUnit("archer", Ok);
        var gold = Client.Account.Resources.Gold;
        // Backdates suspendTime by away seconds in milliseconds, so away 7200 subtracts 7,200,000,
        // and writes it with the invariant culture.
        PlayerPrefs.SetString("suspendTime", (TimeUtils.UnixTimeNowMilliseconds() - away * 1000L).ToString(CultureInfo.InvariantCulture));

        Assert.Equal(ClickResult.Clicked, Engine.Click("PlayButton"));

        // Pressing Play must consume the suspend time.
        Assert.False(PlayerPrefs.HasKey("suspendTime"));
        Assert.Equal(recovered ? Session.Helper.ComputeUnitTotalHp(Unit("knight")) : 1, Unit("knight").HP);
        // The knocked-out archer counts as recovered only with revive time 0 and full HP.
        Assert.Equal(recovered, Unit("archer").ReviveTime == 0 && Unit("archer").HP == Session.Helper.ComputeUnitTotalHp(Unit("archer")));
        var paid = Client.Account.Resources.Gold - gold;
        // The waves text clamps a negative fight difference to 0.
        var moved = Client.Progress.Fight - fight;
        Assert.Equal(reward, paid > 0);
        run.Seconds(3f);
        Assert.Equal(reward, run.Shows("IdleRewardWindow(Clone)/rewardContainer/IdleRewardItem(Clone)/counter"));
        if (reward)
        {
            // The counter must match the paid gold formatted by the same NumberUtils call.
            Assert.Contains(Engine.Look(), x => x.EndsWith("IdleRewardItem(Clone)/counter: " + NumberUtils.ConvertToSuffixNotation(paid, false, 1)));
            Assert.Contains(Engine.Look(), x => x.EndsWith("IdleRewardWindow(Clone)/stagesText: " + Math.Max(0, moved) + " WAVES"));
            run.Click("collectButton");
            run.Seconds(1f);
            Assert.False(run.Shows("IdleRewardWindow"));
        }

        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSurveyAfterItsFightIsSentOnceInARun()
    {
        var survey = Session.World.Settings.SurveyAfterFight;
        // Starting one fight before the survey fight means the next win should bring up the
        // window, within 120 seconds.
        Session.Actions.SetFightCheat(survey - 1, Ok);
        run.Click("PlayButton");
        run.Until(() => run.Shows("SurveyWindow"), 120f);
        // Submit stays disabled until answers are chosen.
        Assert.Equal(ClickResult.NotInteractable, Engine.Click("submitButton"));

        run.Click("fun-1");
        run.Click("fun-2");
        run.Click("difficulty-3");
        run.Click("slider-1");
        run.Click("submitButton");
        run.Seconds(1f);

        Assert.False(run.Shows("SurveyWindow"));
        // Two fun clicks still log a single fun answer, beside the difficulty and slider answers.
        Assert.Contains("[analytics] survey_submit fun=STR_SURVEY_A_SOMEWHAT, difficulty=STR_SURVEY_A_TOO_HARD, slider=STR_SURVEY_A_YES", output.ToString());
        Assert.Equal("true", Client.CustomData["survey_submited"]);

        // Replaying past the survey fight must not show it again once the submitted flag is
        // stored.
        Cheat.JumpToLevel(survey - 1);
        run.Until(() => Client.Progress.Fight > survey, 120f);
        Assert.False(run.Shows("SurveyWindow"));
    }

    [Fact]
    public void OptionsTogglesSaveMusicAndSoundInPrefsAndSetTheSoundEnginesAndSupportOpensAnEscapedMailLink()
    {
        run.Click("PlayButton");
        run.Until(() => run.Shows("exitButton"));
        run.Click("exitButton");
        Assert.Contains(Engine.Look(), x => x.EndsWith("OptionsWindow(Clone)/versionText: 0.0.3 (231) - Live"));
        run.Click("supportButton");
        // The subject and body are percent-encoded, spaces as %20 and the colon as %3A.
        Assert.Contains("[open url] mailto:" + Session.World.Links.SupportEmail + "?subject=Slider%20Heroes%20support&body=Please%20describe%20your%20problem%3A", output.ToString());

        run.Click("musicToggle");
        run.Click("soundToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        // The sound engine's private fields are read by name to check that the music source is
        // muted and sound is off.
        Assert.True(Engine.Get<AudioSource>(BattleSfx, "musicSource").mute);
        Assert.False(Engine.Get<bool>(BattleSfx, "soundOn"));

        run.Click("closeButton");
        run.Seconds(1f);
        Assert.False(run.Shows("OptionsWindow"));
        run.Click("exitButton");
        // Reopening the options window shows the music toggle still off.
        Assert.Contains(Engine.Look(), x => x.EndsWith("musicToggle [off]"));

        run.Click("musicToggle");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.False(Engine.Get<AudioSource>(BattleSfx, "musicSource").mute);
    }
}

/*
 * Opens the survey window once, after the fight whose index equals the world's SurveyAfterFight
 * setting, unless the player's custom data already holds the "survey_submited" key.
 */
using System;
using Brivabex;
using Brivabex.Idle;
using Idle.Battle;
using Idle.User;

using Idle.Data;
using Idle.Ui;

namespace Idle.Services
{
    public class SurveyService : ISurvey
    {
        #region ISurvey impl

        public void RegisterForFightFinished(BattleEvents battleEvents)
        {
            World world = Root.Instance.Session.World;
            Player player = Root.Instance.Session.Player;
            // Subscribes only while the player is still before that fight and has not submitted,
            // and the handler checks both conditions again each time a fight finishes.
            if (player.Progress.Fight < world.Settings.SurveyAfterFight && !player.CustomData.ContainsKey("survey_submited"))
            {
                battleEvents.FightFinished += HandleFightFinished;
            }
        }

        #endregion

        private void HandleFightFinished(BattleEvents.FightFinishedArgs args)
        {
            World world = Root.Instance.Session.World;
            Player player = Root.Instance.Session.Player;
            if (args.FightIndex == world.Settings.SurveyAfterFight &&
                !player.CustomData.ContainsKey("survey_submited"))
            {
                SurveyWindowController.Show(world.Survey);
            }
        }
    }
}

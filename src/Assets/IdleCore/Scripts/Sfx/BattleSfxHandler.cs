/*
 * Turns battle and unit events into sound effects and music through one SfxEngine, applying the
 * saved sound and music options at startup. Fight start picks a music track by fight type, while
 * fight finish, a lost fight and cancelled grinding pause the music. A unit attack plays a clip
 * named for that unit when the engine has one, and otherwise a generic clip chosen by attack type.
 */
using Brivabex;
using Idle.Battle;
using Idle.User;
using UnityEngine;

using Idle.Vis;
using Idle.Data;

namespace Idle.Sfx
{
    public class BattleSfxHandler : MonoGod
    {
        /// <summary>
        /// Set in AwakeMe, so it holds the most recently awakened handler and stays null until one
        /// has awakened.
        /// </summary>
        public static BattleSfxHandler Instance { get; private set; }

        public Brivabex.Idle.SfxEngine sfxEngine;

        protected override void AwakeMe()
        {
            Instance = this;
            sfxEngine.SetSoundState(Options.IsSoundOn());
            sfxEngine.SetMusicState(Options.IsMusicOn());
        }

        #region handlers

        public void HandleUnitLeveledUp(string unitId)
        {
            sfxEngine.PlaySfx("UnitLevelUp_" + unitId, 0f);
        }

        public void HandleUnitSelected(string unitId)
        {
            sfxEngine.PlaySfx("UnitSelected_" + unitId, 0f);
        }

        public void HandleUnitEvolved()
        {
            sfxEngine.PlaySfx("UnitEvolved", 0f);
        }

        public void HandleUnitUnlocked()
        {
            sfxEngine.PlaySfx("UnitUnlocked", 0f);
        }

        public void HandleComboAttackHit(int counter)
        {
            // The combo counter is passed to both clips; the lightning clip gets 0.4 as its last
            // argument, where every other call here passes 0.
            sfxEngine.PlaySfx("ComboHit", counter, 0f);
            sfxEngine.PlaySfx("Lightning", counter, 0.4f);
        } 

        public void HandleCoinsHit()
        {
            sfxEngine.PlaySfx("CoinsHit", 0f);
        }

        public void HandleArtifactHit()
        {
            sfxEngine.PlaySfx("ArtifactHit", 0f);
        }

        public void HandleArrowResourceCollected()
        {
            sfxEngine.PlaySfx("ResourceHit", 0f);
        }

        public void HandleFightFinished(BattleEvents.FightFinishedArgs args)
        {
            // Normal fights finish silently; only other fight types play the finish clip.
            if (args.Fight.FightType != FightType.Normal)
            {
                sfxEngine.PlaySfx("FightFinished", 0f);
            }

            // Music pauses only when the next fight has a different type, so the current track
            // carries on between fights of the same type; with no next fight nothing pauses.
            if (args.NextFight != null && args.Fight.FightType != args.NextFight.FightType)
            {
                sfxEngine.PauseMusic();
            }
        }

        public void HandleGrindingCanceled()
        {
            sfxEngine.PauseMusic();
        }

        public void HandleFightLost()
        {
            sfxEngine.PlaySfx("FightLost", 0f);
            sfxEngine.PauseMusic();
        }

        public void HandleBattleStarted()
        {
        }

        public void HandleFightStarted(BattleEvents.FightStartedArgs args)
        {
            // Normal gets the normal track and NormalBoss the boss track; any other type falls
            // through to the epic boss track.
            if (args.Fight.FightType == FightType.Normal)
            {
                sfxEngine.PlayMusic("BattleMusicNormal");
            }
            else if (args.Fight.FightType == FightType.NormalBoss)
            {
                sfxEngine.PlayMusic("BattleMusicBoss");
            }
            else
            {
                sfxEngine.PlayMusic("BattleMusicEpicBoss");
            }
        }

        #endregion

        #region Handle visuals

        public void HandleUnitAttack(Visual visual)
        {
            // A clip named for the visual's id takes priority over the generic attack clips.
            if (sfxEngine.ExistSfx("UnitAttack_" + visual.Id))
            {
                sfxEngine.PlaySfx("UnitAttack_" + visual.Id, 0f);
            }
            else
            {
                var component = visual.Components.FindComponent<AttackComponent>("AttackComponent", false);
                var attackType = component.Attack;
                // Ranged attackers play Attack_Ground, and every other attack type plays
                // Attack_Melee.
                switch (attackType)
                {
                    case AttackComponent.AttackType.Ranged:
                        sfxEngine.PlaySfx("Attack_Ground", 0f);
                        break;
                    default:
                        sfxEngine.PlaySfx("Attack_Melee", 0f);
                        break;
                }
            }
        }

        #endregion
    }
}

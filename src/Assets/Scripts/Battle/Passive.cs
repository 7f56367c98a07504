/*
 * Handles time spent away. StartIdle stores the current Unix milliseconds under "suspendTime".
 * ReturnFromIdle reads and deletes that value and measures the gap. Past OfflineFullHPRecoveryTime
 * it restores HP for all team units. Past MinIdleTime, and once Progress.Fight reaches 15, it
 * requests an idle reward. The "supressIdleResolve" key skips this resolution once and is cleared
 * on every call.
 */
using System.Linq;
using Brivabex;
using Idle.Ui;
using Idle.User;
using UnityEngine;

namespace Idle.Battle {
    public class Passive : IIdler {
        readonly IPrefs prefs;

        public Passive(IPrefs prefs) {
            this.prefs = prefs;
        }

        public void StartIdle() {
            prefs.Save("suspendTime", TimeUtils.UnixTimeNowMilliseconds());
        }

        public void ReturnFromIdle(System.Action<ReturnFromIdleResponse> onResponse) {
            bool idleRewardProcessed = false;
            if(prefs.HasKey("suspendTime") && !prefs.HasKey("supressIdleResolve")) {
                long startTime = prefs.GetLong("suspendTime");
                long endTime = TimeUtils.UnixTimeNowMilliseconds();
                long delta = endTime - startTime;
                // Deleted before any processing, so a second call without a new StartIdle grants
                // nothing.
                prefs.DeleteKey("suspendTime");
                // The settings are in seconds and delta is in milliseconds: a 3600 s setting
                // compares against 3,600,000 ms.
                if(delta > Root.Instance.Session.World.Settings.OfflineFullHPRecoveryTime * 1000) {
                    Root.Instance.Session.Actions.RecoverUnitsHP(Root.Instance.Session.Player.Team.Units.Select(x => x.Id).ToList(), param => { });
                }
                if(delta > Root.Instance.Session.World.Settings.MinIdleTime * 1000 && Root.Instance.Session.Player.Progress.Fight >= 15) {
                    Root.Instance.Session.Actions.ReturnFromIdle(delta, (ReturnFromIdleResponse resp) => {
                        // The reward window opens only when the summed reward resources are above
                        // zero; onResponse runs either way.
                        if(resp.Reward.Resources.GetResourcesAsList().Sum(x => x.Value) > 0) {
                            //some delay to allow battle take control over reward width. It was not working on resolve time
                            Root.Instance.Services.Resolve<IScheduler>().ScheduleAfterTime(1f, () => {
                                IdleRewardWindowController.Show(resp.IdleTime, resp.Reward);
                            });
                        }
                        onResponse(resp);
                        idleRewardProcessed = true;
                    });
                }
            }

            prefs.DeleteKey("supressIdleResolve");

            // The flag is true here only if the ReturnFromIdle callback has already run; otherwise
            // onResponse receives null at this point.
            if(!idleRewardProcessed) {
                onResponse(null);
            }
        }
    }
}

/*
 * Provides Unix millisecond timestamps and turns durations into labels. The labels come in three
 * forms: short unit text (D/H/M/S), a minutes:seconds countdown, and a long localized text built
 * from singular and plural keys. The public formatters convert a millisecond or second count to a
 * TimeSpan and hand it to a private formatter.
 */
namespace Idle
{
    using Brivabex;
    using Brivabex.Sl;
    using System;

    public static class TimeUtils
    {
        /// <summary>
        /// Subtracting this from UtcNow ignores DateTime kind, which gives milliseconds since the
        /// Unix epoch in UTC.
        /// </summary>
        private static readonly DateTime epochBeginning = new DateTime(1970, 1, 1, 0, 0, 0);

        public static long UnixTimeNowMilliseconds()
        {
            var timeSpan = DateTime.UtcNow - epochBeginning;
            // The cast drops fractional milliseconds.
            return (long)timeSpan.TotalMilliseconds;
        }

        /// <summary>
        /// lastStamp must come from UnixTimeNowMilliseconds; a future stamp gives a negative
        /// result.
        /// </summary>
        public static long GetElapsedTime(long lastStamp)
        {
            return UnixTimeNowMilliseconds() - lastStamp;
        }

        public static string FormatTeamOptimizedTime(long ms)
        {
            var span = TimeSpan.FromMilliseconds(ms);

            return GetTimeFormatForTeamOptimization(span);
        }
        
        /// <summary>
        /// Uses the same format as team optimization times.
        /// </summary>
        public static string FormatNewPopulationTime(long ms)
        {
            var span = TimeSpan.FromMilliseconds(ms);

            return GetTimeFormatForTeamOptimization(span);
        }

        public static string FormatEvolutionTime(double seconds)
        {
            var span = TimeSpan.FromSeconds(seconds);

            return GetTimeFormatForEvolution(span);
        }

        /// <summary>
        /// Shows at most the two largest units: 90061 seconds is 1 day 1h 1m 1s, which gives "1D
        /// 1H".
        /// </summary>
        private static string GetTimeFormatForEvolution(TimeSpan timeSpan)
        {
            if (timeSpan.Days > 0)
                return $"{timeSpan.Days}D {timeSpan.Hours}H";

            if (timeSpan.Hours > 0)
                return $"{timeSpan.Hours}H {timeSpan.Minutes}M";

            if (timeSpan.Minutes > 0)
                return $"{timeSpan.Minutes}M";

            return $"{timeSpan.Seconds}S";
        }


        /// <summary>
        /// Minutes are not capped at 59: 3725 seconds gives "62:05", and 45 seconds gives "45".
        /// </summary>
        public static string GetTimeFormatForKnock(TimeSpan timeSpan)
        {
            if (timeSpan.TotalMinutes >= 1)
                return $"{(int)timeSpan.TotalMinutes}:{timeSpan.Seconds:00}";

            return $"{timeSpan.Seconds}";
        }

        /// <summary>
        /// Days, hours and minutes are added with singular or plural keys, and zero units are
        /// skipped. Each part ends in a space. Under 60 total seconds the text is replaced by
        /// seconds alone, using the plural key only above 1 second, so 0 seconds takes the singular
        /// key.
        /// </summary>
        public static string GetTimeFormatForIdle(TimeSpan timeSpan)
        {
            var text = Root.Instance.Services.Resolve<IText>();
            var output = string.Empty;

            if (timeSpan.Days > 1)
                output += $"{timeSpan.Days} {text.GetText("STR_DAYS")} ";
            else if (timeSpan.Days == 1)
                output += $"{timeSpan.Days} {text.GetText("STR_DAY")} ";

            if (timeSpan.Hours > 1)
                output += $"{timeSpan.Hours} {text.GetText("STR_HOURS")} ";
            else if (timeSpan.Hours == 1)
                output += $"{timeSpan.Hours} {text.GetText("STR_HOUR")} ";

            if (timeSpan.Minutes > 1)
                output += $"{timeSpan.Minutes} {text.GetText("STR_MINUTES")} ";
            else if (timeSpan.Minutes == 1)
                output += $"{timeSpan.Minutes} {text.GetText("STR_MINUTE")} ";

            if (timeSpan.TotalSeconds < 60)
                output = $"{timeSpan.Seconds} {(timeSpan.TotalSeconds > 1 ? text.GetText("STR_SECONDS") : text.GetText("STR_SECOND"))}";

            return output;
        }

        /// <summary>
        /// Only the days case spells out words: 1 day 2 hours 3 minutes gives "1Days 2Hours
        /// 3Minutes".
        /// </summary>
        private static string GetTimeFormatForTeamOptimization(TimeSpan timeSpan)
        {
            if (timeSpan.Days > 0)
                return $"{timeSpan.Days}Days {timeSpan.Hours}Hours {timeSpan.Minutes}Minutes";

            if (timeSpan.Hours > 0)
                return $"{timeSpan.Hours}H {timeSpan.Minutes}M";

            if (timeSpan.Minutes > 0)
                return $"{timeSpan.Minutes}M";

            return $"{timeSpan.Seconds}S";
        }
    }
}

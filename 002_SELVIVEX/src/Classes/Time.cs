using System;

namespace SELVIVEX.Classes {
    /// <summary>
    /// Match clock in seconds from the start, plus the period it belongs to. Period starts come
    /// from the stop events of Globals.CurrentMatch, so results depend on which of those events are
    /// recorded.
    /// </summary>
    public class Time {

        public int SecondsFromStart;
        public PeriodName Period;

        public enum PeriodName {
            Unknown = 0,
            Half1 = 1,
            Half2 = 2,
            Overtime1 = 3,
            Overtime2 = 4,
            Shootout = 5
        }

        public Int32 Minutes {
            get {
                // Rounds down, so 89 seconds gives 1.
                return (int)Math.Floor((double)SecondsFromStart / 60);
            }
        }

        public Int32 Seconds {
            get {
                return (int)Math.Round((double)SecondsFromStart % 60);
            }
        }

        public String Nice {
            get {
                TimeSpan span = TimeSpan.FromSeconds((double)this.SecondsFromStart);
                // Hours are folded into minutes, so 3725 seconds gives "62:05".
                return String.Format("{0:D2}:{1:D2}", (span.Hours * 60 + span.Minutes), span.Seconds);
            }
        }

        /// <summary>
        /// Vrne seconde, če smo ravno ob nastanku nove obodbje (polčasa, podaljška, strelijanja na gol)
        /// Vračalo bo (2-0 = 0) in nam dalo vedet, da smo na mestu, ko se je zaključil prejšnji del tekme, in da smo sedaj na trenutku
        /// da se je začel nov del (polčas, ...)
        /// </summary>
        public Int32 SecondsFromPeriodStart {
            get {
                return SecondsFromStart - GetPeriodStartSecond(Period);
            }
        }

        /// <summary>
        /// Pretovorba iz skudni v minute, pri čemer minute vedno zaokroži gor.(1=1-60, 2=61-120, 3=...)
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public static Int32 SecondsToMinute(Int32 seconds) {
            // 0 seconds gives minute 0.
            return (int)Math.Ceiling((double)seconds / 60);
        }

        /// <summary>
        /// Vrne ime trenutnega polčasa v lepem formatu.
        /// <code>
        /// - Unknown = 0,
        /// - Half1 = 1,
        /// - Half2 = 2,
        /// - Overtime1 = 3,
        /// - Overtime2 = 4,
        /// - Shootout = 5
        /// </code>
        /// </summary>
        public String PeriodNice {
            get {
                string niceName = "";
                // Unknown gives an empty string.
                switch (Period) {
                    case PeriodName.Half1: niceName = "1.polčas"; break;
                    case PeriodName.Half2: niceName = "2.polčas"; break;
                    case PeriodName.Overtime1: niceName = "1.podaljšek"; break;
                    case PeriodName.Overtime2: niceName = "2.podaljšek"; break;
                    case PeriodName.Shootout: niceName = "Sedemmetrovke"; break;
                }
                return niceName;
            }
        }

        public Int32 PeriodSeconds {
            get {
                return GetPeriodSeconds(Period);
            }
        }

        public Int32 PeriodMinutes {
            get {
                return GetPeriodMinutes(Period);
            }
        }

        public Int32 PeriodStartSecond {
            get {
                return GetPeriodStartSecond(Period);
            }
        }

        public Int32 PeriodStartMinute {
            get {
                return GetPeriodStartMinute(Period);
            }
        }

        /// <summary>
        /// Vrne trajanje and to na koliko sekund.
        /// </summary>
        /// <param name="period">name</param>
        /// <returns></returns>
        private Int32 GetPeriodMinutes(PeriodName period) {
            Int32 minutes = 0;
            switch (period) {
                // Unknown gets 0 minutes, so its range has no length and SetSeconds pins the clock
                // to its start.
                case PeriodName.Half1: minutes = 30; break;
                case PeriodName.Half2: minutes = 30; break;
                case PeriodName.Overtime1: minutes = 5; break;
                case PeriodName.Overtime2: minutes = 5; break;
                case PeriodName.Shootout: minutes = 1; break;
            }
            return minutes;
        }

        private Int32 GetPeriodSeconds(PeriodName period) {
            return GetPeriodMinutes(period) * 60;
        }

        private Int32 GetPeriodStartSecond(PeriodName period) {
            return GetPeriodStartMinute(period) * 60;
        }

        private Int32 GetPeriodStartMinute(PeriodName period) {
            if (Globals.CurrentMatch == null || Globals.CurrentMatch.Events.Items == null)
                return 1;
            Classes.Events.iEvent evtTime = null;
            // Start second of the period, which is the stop second of the previous part plus one.
            Int32 currentTime = 1; // 00:00:01
            if (period == PeriodName.Half1 || period == PeriodName.Unknown)
                currentTime = 1; // 00:00:01
            if (period == PeriodName.Half2) {
                // prvi polčas se je zaključil
                evtTime = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop1Half);
                // Without this stop event the start falls back to second 1, the same as the first
                // half.
                currentTime = (evtTime == null ? 1 : evtTime.Seconds + 1); // 00:00:01
            }
            if (period == PeriodName.Overtime1) {
                // drugi polčas je končan
                evtTime = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop2Half);
                currentTime = (evtTime == null ? 1 : evtTime.Seconds + 1); // 00:00:01
            }
            if (period == PeriodName.Overtime2) {
                // 1. podaljšek je koncan
                evtTime = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop1Overtime);
                currentTime = (evtTime == null ? 1 : evtTime.Seconds + 1); // 00:00:01
            }
            if (period == PeriodName.Shootout) {
                // se 2. satrt podaljska je koncan
                evtTime = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop2Overtime);
                currentTime = (evtTime == null ? 1 : evtTime.Seconds + 1); // 00:00:01
            }
            // Rounds down to whole minutes. 1/60 gives minute 0, and a MatchStop1Half at 1800
            // gives 1801/60, so minute 30 and start second 1800.
            return (int)Math.Floor((double)currentTime / 60);
        }

        /// <summary>
        /// Pridobi in vrni polčas katerege sekunda je posredovana v parameteru.
        /// </summary>
        /// <param name="sec">Sekunda za katero iščemo katerušen polčas je.</param>
        /// <returns></returns>
        public PeriodName GetPeriodNameFromSec(Int32 sec) {
            // Each end is exclusive, so a second equal to a period's end belongs to the next
            // period. When no stop events are recorded, later periods start where Half1 starts, so
            // seconds beyond the first half's end fall through to Shootout.
            if (sec < GetPeriodStartSecond(PeriodName.Half1) + GetPeriodSeconds(PeriodName.Half1)) {
                return PeriodName.Half1;
            } else if (sec < GetPeriodStartSecond(PeriodName.Half2) + GetPeriodSeconds(PeriodName.Half2)) {
                return PeriodName.Half2;
            } else if (sec < GetPeriodStartSecond(PeriodName.Overtime1) + GetPeriodSeconds(PeriodName.Overtime1)) {
                return PeriodName.Overtime1;
            } else if (sec < GetPeriodStartSecond(PeriodName.Overtime2) + GetPeriodSeconds(PeriodName.Overtime2)) {
                return PeriodName.Overtime2;
            } else
                return PeriodName.Shootout;
        }

        public Time() {
            SecondsFromStart = 0;
            Period = PeriodName.Half1;
        }

        public Time(Int32 seconds) {
            SecondsFromStart = seconds;
            Period = GetPeriodNameFromSec(seconds);
        }

        /// <summary>
        /// Konstruktor, ki nastavi Time na začetek polčasa.
        /// </summary>
        /// <param name="period"></param>
        public Time(PeriodName period) {
            Classes.Events.iEvent evt = null;
            // Without a match or event list, SecondsFromStart stays 0.
            if (Globals.CurrentMatch != null && Globals.CurrentMatch.Events.Items != null) {
                switch (period) {
                    case PeriodName.Shootout: evt = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop2Overtime); break;
                    case PeriodName.Overtime2: evt = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop1Overtime); break;
                    case PeriodName.Overtime1: evt = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop2Half); break;
                    case PeriodName.Half2: evt = Globals.CurrentMatch.Events.FindByType(Events.aEvent.Type.MatchStop1Half); break;
                    // Half1 and Unknown leave evt null, so the check below sets second 1.
                    default: SecondsFromStart = 1; break;
                }

                // če je bil neuspesen posk dobiti event objekt, vrni začetek 1 polčas
                if (evt == null)
                    SecondsFromStart = 1;
                else
                    SecondsFromStart = evt.Seconds + 1;
            }

            Period = period;
        }

        public void SetSeconds(Int32 seconds) {
            SecondsFromStart = seconds;
            //-- Če smo ušli iz Polčasa v katereremo smo zašli, 
            // ga nazaj omejimo na najvišji/najmanjši trajen čas
            // PeriodSeconds je polčasa max število sekund, PeriodStartSecond kako se je polčas začel
            Int32 maxSeconds = PeriodSeconds + PeriodStartSecond;
            Int32 minSeconds = PeriodStartSecond;
            // The upper bound is inclusive. The clamped value may equal the second that
            // GetPeriodNameFromSec assigns to the next period, and Period is left unchanged.
            if (SecondsFromStart > maxSeconds)
                SecondsFromStart = maxSeconds;
            if (SecondsFromStart < minSeconds)
                SecondsFromStart = minSeconds;
        }

        public void SetSecondsAndPeriod(Int32 seconds, PeriodName period) {
            // Nothing is clamped; the period is taken as given.
            SecondsFromStart = seconds;
            Period = period;
        }

        public void AddSecond() {
            SecondsFromStart += 1; // inkrementiraj Time( seconds+1 )

            // če moramo preiti IZ polčasa V KATEREGA SMO ZAŠLI,                        
            // ga nazaj omejimo na najvišji/najmanjši trajen čas
            Int32 maxSeconds = PeriodSeconds + PeriodStartSecond;
            // Period never advances here, so the clock stays at the period's end until Period is
            // set again.
            if (SecondsFromStart > maxSeconds)
                SecondsFromStart = maxSeconds;
        }

        public static string MMSS(int sec) {
            // Building Time looks up the period, but Nice depends only on the seconds.
            SELVIVEX.Classes.Time time = new SELVIVEX.Classes.Time(sec);
            return time.Nice;
        }
        /// <summary>
        /// Rounds up, so 61 gives 2 and 0 gives 0, unlike Minutes, which rounds down.
        /// </summary>
        public static int MM(int sec) {
            SELVIVEX.Classes.Time time = new SELVIVEX.Classes.Time(sec);
            return (int)Math.Ceiling(sec / 60.0);
        }
    }
}

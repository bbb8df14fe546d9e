/*
 * Keeps a single shared profile of XP, activity counters, day streaks, achievements and weekly
 * targets, and loads and saves it as JSON under the user's application data folder. Load must run
 * first, because it replaces CurrentProfile and fills any null collections that the other methods
 * index without checks. Callers feed activity through ActiveSecond, Count, WeekMax and Bonus, then
 * call Check to grant weekly and achievement rewards. Every mutator sets the shared dirty flag,
 * and Save writes only when that flag or force is set. The Changed and Toast events let the UI
 * react to updates and unlocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web.Script.Serialization;

namespace TeldaRen
{
    // Holds XP, counters, streaks, achievements and weekly targets.
    internal static class Game
    {
        /// <summary>
        /// Shared by every method here, and replaced wholesale by Load when a readable profile file
        /// exists.
        /// </summary>
        public static Profile CurrentProfile = new Profile();

        /// <summary>
        /// Raised by Touch; Toast is raised by Notify for each cleared target or unlocked
        /// achievement.
        /// </summary>
        public static event Action Changed;
        public static event Action<char, string, string, int> Toast; // glyph, title, text, xp

        // ------------------------------------------------------------------
        // Persistence
        // ------------------------------------------------------------------

        public static string Root
        {
            // The profile lives in a fixed subfolder of the roaming application data directory, so
            // it is per user.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZALLARIX", "Ranked"); }
        }
        static string ProfilePath { get { return Path.Combine(Root, "profile.json"); } }

        /// <summary>
        /// If the file is missing or unreadable, the current in-memory profile is kept and then
        /// repaired by the null checks below.
        /// </summary>
        public static void Load()
        {
            try
            {
                if (File.Exists(ProfilePath))
                {
                    // A null result, which can happen when the file holds a JSON null, leaves the
                    // current profile in place.
                    var p = new JavaScriptSerializer().Deserialize<Profile>(File.ReadAllText(ProfilePath));
                    if (p != null) CurrentProfile = p;
                }
            }
            catch (Exception e)
            {
                Log.Write("load " + e.Message);
                // Keeps a copy of the unreadable file beside the original, overwriting any earlier
                // copy, so the next Save does not silently destroy it; any failure of the copy is
                // ignored.
                try { File.Copy(ProfilePath, ProfilePath + ".bad", true); } catch { }
            }
            // Older or partial files can lack these collections, and the methods below use them
            // without null checks.
            if (CurrentProfile.Stats == null) CurrentProfile.Stats = new Dictionary<string, double>();
            if (CurrentProfile.WeekStats == null) CurrentProfile.WeekStats = new Dictionary<string, double>();
            if (CurrentProfile.WeekCleared == null) CurrentProfile.WeekCleared = new List<string>();
            if (CurrentProfile.Unlocked == null) CurrentProfile.Unlocked = new Dictionary<string, long>();
            if (CurrentProfile.ActiveDays == null) CurrentProfile.ActiveDays = new List<string>();
            // Identity, token and hue are generated once and marked dirty so the next Save
            // persists them.
            if (string.IsNullOrEmpty(CurrentProfile.Id)) { CurrentProfile.Id = Guid.NewGuid().ToString("N"); CurrentProfile.CreatedAt = Unix(); dirty = true; }
            if (string.IsNullOrEmpty(CurrentProfile.Token)) { CurrentProfile.Token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"); dirty = true; }
            // A negative hue counts as unset and is replaced with a random value from 0 to 359.
            if (CurrentProfile.Hue < 0) { CurrentProfile.Hue = new Random().Next(360); dirty = true; }
            // Clears weekly progress right away if the stored week is not the current one.
            RollWeek();
        }

        /// <summary>
        /// Set by any change and cleared only after a successful write, so a failed save is retried
        /// on the next call.
        /// </summary>
        static bool dirty;
        public static void Save(bool force)
        {
            if (!dirty && !force) return;
            try
            {
                Directory.CreateDirectory(Root);
                var tmp = ProfilePath + ".tmp";
                // Writing to a temporary file first means the real profile is swapped in only once
                // it is fully written.
                File.WriteAllText(tmp, new JavaScriptSerializer().Serialize(CurrentProfile));
                if (File.Exists(ProfilePath)) File.Replace(tmp, ProfilePath, null);
                else File.Move(tmp, ProfilePath);
                dirty = false;
            }
            catch (Exception e) { Log.Write("save " + e.Message); }
        }

        public static void Touch()
        {
            dirty = true;
            // Copying the delegate to a local means a handler removed after the null check is
            // still not null when invoked.
            var h = Changed;
            if (h != null) UiStyle.Safe(h);
        }

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, truncated; used for unlock times and
        /// CreatedAt.
        /// </summary>
        public static long Unix() { return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds; }
        /// <summary>
        /// Local calendar date, in the same format ActiveSecond uses for Day and ActiveDays.
        /// </summary>
        public static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); } }

        // ------------------------------------------------------------------
        // XP and bonus
        // ------------------------------------------------------------------

        static double xpFrac;

        /// <summary>
        /// Fractions build up in xpFrac and only whole points reach the profile; for example three
        /// calls of 0.4 give 1.2, so 1 point is added and 0.2 is carried. The remainder lives only
        /// in this static and is not saved.
        /// </summary>
        public static void AddXp(double xp)
        {
            xpFrac += xp;
            if (xpFrac >= 1)
            {
                long w = (long)xpFrac;
                xpFrac -= w;
                CurrentProfile.Xp += w;
                dirty = true;
            }
        }

        /// <summary>
        /// Maximum XP that Bonus can grant within one local clock hour.
        /// </summary>
        public const double BonusCapPerHour = 120;

        // Time-based XP is granted in capped slices. The cap resets on the hour and cannot be
        // carried over.
        public static double Bonus(double xp)
        {
            // The key holds the date and hour, so a new hour, or the same hour on another day,
            // resets the allowance.
            var hour = DateTime.Now.ToString("yyyyMMddHH", CultureInfo.InvariantCulture);
            if (CurrentProfile.BonusHour != hour) { CurrentProfile.BonusHour = hour; CurrentProfile.BonusXp = 0; }
            // With 100 already granted this hour, a request for 30 gives min(30, 120 − 100) = 20,
            // and later calls that hour give 0. Negative requests are clamped to 0.
            double g = Math.Max(0, Math.Min(xp, BonusCapPerHour - CurrentProfile.BonusXp));
            CurrentProfile.BonusXp += g;
            AddXp(g);
            return g;
        }

        // ------------------------------------------------------------------
        // Counters
        // ------------------------------------------------------------------

        public static void Count(string stat, double n)
        {
            // Zero and negative amounts are ignored, so counters only grow.
            if (n <= 0) return;
            double v; CurrentProfile.Stats.TryGetValue(stat, out v); CurrentProfile.Stats[stat] = v + n;
            // The week is rolled before the weekly update so that an amount from a new week never
            // lands in last week's totals. The all-time Stats entry is not affected by the roll.
            RollWeek();
            CurrentProfile.WeekStats.TryGetValue(stat, out v); CurrentProfile.WeekStats[stat] = v + n;
            dirty = true;
        }

        // "session" is a level, not a counter: the weekly target is one session of N hours.
        public static void WeekMax(string stat, double n)
        {
            // Unlike Count, this keeps the highest value reported this week instead of summing;
            // for example reports of 50 then 30 leave 50.
            RollWeek();
            double v; CurrentProfile.WeekStats.TryGetValue(stat, out v);
            if (n > v) { CurrentProfile.WeekStats[stat] = n; dirty = true; }
        }

        /// <summary>
        /// A missing stat reads as 0 in both the all-time and the weekly lookups.
        /// </summary>
        public static double Stat(string stat) { double v; CurrentProfile.Stats.TryGetValue(stat, out v); return v; }
        public static double WStat(string stat) { double v; CurrentProfile.WeekStats.TryGetValue(stat, out v); return v; }

        // ------------------------------------------------------------------
        // Presence
        // ------------------------------------------------------------------

        public static void ActiveSecond(DateTime now)
        {
            // Each call counts as one active second on the given date. DaySec starts again from 0
            // when the date changes.
            var day = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (CurrentProfile.Day != day) { CurrentProfile.Day = day; CurrentProfile.DaySec = 0; }
            CurrentProfile.DaySec++; CurrentProfile.ActiveSec++;

            // Hours 0 to 4 count toward OwlSec and hours 5 to 7 toward EarlySec.
            if (now.Hour < 5) CurrentProfile.OwlSec++;
            else if (now.Hour < 8) CurrentProfile.EarlySec++;
            // Both counters grow by 1/60 per second, so they are kept in minutes; 3600 calls give
            // 60, which matches the 60 goal of a one-hour weekly target. The night window (22 to
            // 4) overlaps the owl window.
            if (now.Hour >= 22 || now.Hour < 5) Count("night", 1.0 / 60);
            Count("focus", 1.0 / 60);

            // DaySec rises by exactly one per call, so this fires once, at the first full minute
            // of a day. The day list keeps at most 90 entries, dropping the oldest first.
            if (CurrentProfile.DaySec == 60 && !CurrentProfile.ActiveDays.Contains(day))
            {
                CurrentProfile.ActiveDays.Add(day);
                while (CurrentProfile.ActiveDays.Count > 90) CurrentProfile.ActiveDays.RemoveAt(0);
                Count("days", 1);
            }
            // Fifteen minutes of activity qualify the day for the streak, and LastStreakDay stops
            // a second count on the same day.
            if (CurrentProfile.DaySec == 900 && CurrentProfile.LastStreakDay != day)
            {
                var yesterday = now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                // The streak grows only if the last qualifying day was yesterday; any gap restarts
                // it at 1. BestStreak keeps the maximum.
                CurrentProfile.Streak = CurrentProfile.LastStreakDay == yesterday ? CurrentProfile.Streak + 1 : 1;
                CurrentProfile.LastStreakDay = day;
                if (CurrentProfile.Streak > CurrentProfile.BestStreak) CurrentProfile.BestStreak = CurrentProfile.Streak;
            }
            dirty = true;
        }

        public static int CurrentStreak
        {
            get
            {
                // The stored Streak goes stale once a day is missed, so this reports it only while
                // the last qualifying day is today or yesterday, and otherwise 0.
                if (string.IsNullOrEmpty(CurrentProfile.LastStreakDay)) return 0;
                var yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                return CurrentProfile.LastStreakDay == Today || CurrentProfile.LastStreakDay == yesterday ? CurrentProfile.Streak : 0;
            }
        }

        // ------------------------------------------------------------------
        // Achievements
        // ------------------------------------------------------------------

        public static readonly Ach[] Achievements;
        /// <summary>
        /// Candidate weekly targets; ThisWeek picks five of them each week.
        /// </summary>
        static readonly Weekly[] Pool;

        /// <summary>
        /// Builds one achievement entry. The glyph code is cast to a char, and Check compares
        /// Value(profile) against Goal.
        /// </summary>
        static Ach A(string id, int glyph, string en, string fr, string descEn, string descFr,
                    Func<Profile, double> v, double goal, int reward)
        {
            return new Ach { Id = id, Glyph = (char)glyph, En = en, Fr = fr,
                             DescEn = descEn, DescFr = descFr, Value = v, Goal = goal, Reward = reward };
        }
        /// <summary>
        /// Max is set only for the "session" stat, whose value WeekMax keeps as a weekly maximum
        /// instead of a running sum.
        /// </summary>
        static Weekly W(string id, string stat, double goal, int diff, int reward,
                        string en, string fr, string dEn, string dFr)
        {
            return new Weekly { Id = id, Stat = stat, Goal = goal, Diff = diff, Reward = reward,
                                En = en, Fr = fr, DescEn = dEn, DescFr = dFr, Max = stat == "session" };
        }

        // ------------------------------------------------------------------
        // Weekly targets: deterministic (same week, same targets for everyone), built by
        // drawing from a pool without repeating a stat. Shown from easiest to hardest.
        // ------------------------------------------------------------------

        static readonly DateTime Epoch = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Whole weeks elapsed since Epoch in UTC; for example 10 days after it gives 10 / 7 =
        /// 1.43, truncated to 1.
        /// </summary>
        public static int WeekIndex { get { return (int)((DateTime.UtcNow - Epoch).TotalDays / 7); } }
        /// <summary>
        /// Time until the next week boundary; 10 days after Epoch that is Epoch + 14 days − now = 4
        /// days.
        /// </summary>
        public static TimeSpan WeekLeft { get { return Epoch.AddDays(7 * (WeekIndex + 1)) - DateTime.UtcNow; } }

        /// <summary>
        /// The selection is rebuilt only when WeekIndex changes; -1 forces a build on the first
        /// read.
        /// </summary>
        static Weekly[] cached;
        static int cachedWeek = -1;
        public static Weekly[] ThisWeek
        {
            get
            {
                var week = WeekIndex;
                if (week != cachedWeek)
                {
                    var list = new List<Weekly>(Pool);
                    // A fixed seed derived from the week index makes the shuffle repeat for the
                    // same week.
                    var r = new Random(week * 7919 + 13);
                    // Fisher–Yates shuffle: each position from the end swaps with a random index
                    // at or before it.
                    for (int i = list.Count - 1; i > 0; i--) { int j = r.Next(i + 1); var t = list[i]; list[i] = list[j]; list[j] = t; }
                    var picked = new List<Weekly>();
                    var used = new HashSet<string>();
                    // Takes the first five shuffled entries whose stat has not been used yet. The
                    // pool covers 12 distinct stats, so five are always found.
                    foreach (var w in list) if (picked.Count < 5 && used.Add(w.Stat)) picked.Add(w);
                    // Sorted by difficulty, with ties broken by ordinal Id comparison so the order
                    // is stable.
                    picked.Sort(delegate(Weekly a, Weekly b) { return a.Diff != b.Diff ? a.Diff.CompareTo(b.Diff) : string.CompareOrdinal(a.Id, b.Id); });
                    cached = picked.ToArray();
                    cachedWeek = week;
                }
                return cached;
            }
        }

        /// <summary>
        /// Compares the stored week key with the current index; on a change, weekly counters and
        /// cleared targets are emptied, while all-time stats stay.
        /// </summary>
        static void RollWeek()
        {
            var key = WeekIndex.ToString(CultureInfo.InvariantCulture);
            if (CurrentProfile.Week == key) return;
            CurrentProfile.Week = key;
            CurrentProfile.WeekStats.Clear();
            CurrentProfile.WeekCleared.Clear();
            dirty = true;
        }

        /// <summary>
        /// Weekly values are capped at the goal for display.
        /// </summary>
        public static double Progress(Weekly w)
        {
            // Counters tick up fractionally: show whole units.
            return Math.Min(w.Goal, Math.Floor(WStat(w.Stat) + 1e-9));
        }

        /// <summary>
        /// Weekly targets are checked first, so their rewards and WeeksCleared count before
        /// achievements that depend on XP or WeeksCleared are evaluated.
        /// </summary>
        public static void Check()
        {
            RollWeek();
            var week = ThisWeek;
            foreach (var w in week)
            {
                // A target already cleared this week is skipped, so its reward is paid once per
                // week.
                if (CurrentProfile.WeekCleared.Contains(w.Id)) continue;
                // The 1e-9 tolerance covers sums of 1/60 steps that fall a hair short of a whole
                // goal.
                if (WStat(w.Stat) + 1e-9 < w.Goal) continue;
                CurrentProfile.WeekCleared.Add(w.Id);
                AddXp(w.Reward);
                // The cleared list is reset each week and each Id is added once, so this
                // increments at most once per week, when the last of the week's targets clears.
                if (CurrentProfile.WeekCleared.Count == week.Length) CurrentProfile.WeeksCleared++;
                Notify('\uE945', Localizer.Translate("OBJECTIF VALIDÉ", "TARGET CLEARED"), w.Name, w.Reward);
            }
            // achievements grant their XP once; their progress is recomputed.
            for (int pass = 0; pass < 2; pass++) foreach (var a in Achievements)
            {
                // The second pass lets unlocks from the first pass count toward later entries,
                // such as the achievement that counts Unlocked, or levels raised by the XP just
                // granted.
                if (CurrentProfile.Unlocked.ContainsKey(a.Id)) continue;
                // An entry whose value function throws is skipped for this pass instead of
                // stopping the check.
                double v; try { v = a.Value(CurrentProfile); } catch { continue; }
                if (v + 1e-9 < a.Goal) continue;
                // Records the unlock time, which also keeps the entry from granting XP again.
                CurrentProfile.Unlocked[a.Id] = Unix();
                AddXp(a.Reward);
                Notify(a.Glyph, Localizer.Translate("SUCCÈS DÉBLOQUÉ", "ACHIEVEMENT UNLOCKED"), a.Name, a.Reward);
            }
        }

        /// <summary>
        /// Marks the profile dirty, logs the event and raises Toast through the same local-copy
        /// pattern as Touch.
        /// </summary>
        static void Notify(char glyph, string title, string text, int xp)
        {
            dirty = true;
            Log.Write(title + " " + text + " +" + xp);
            var h = Toast;
            if (h != null) UiStyle.Safe(delegate { h(glyph, title, text, xp); });
        }

        // ------------------------------------------------------------------
        // Utilities
        // ------------------------------------------------------------------

        public static string N(double v) { return ((long)v).ToString("N0", CultureInfo.InvariantCulture); }
        /// <summary>
        /// Whole hours and minutes, with seconds dropped: 3725 gives "1h 2m" and 59 gives "0m".
        /// </summary>
        public static string Dur(long sec)
        {
            long h = sec / 3600, m = (sec / 60) % 60;
            return h > 0 ? h + "h " + m + "m" : m + "m";
        }

        /// <summary>
        /// True when any stored Saturday has the following Sunday in the list. Only the 90 most
        /// recent active days are searched, and entries that fail to parse are skipped.
        /// </summary>
        static bool Weekend(Profile p)
        {
            foreach (var d in p.ActiveDays)
            {
                DateTime t;
                if (!DateTime.TryParseExact(d, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out t)) continue;
                if (t.DayOfWeek != DayOfWeek.Saturday) continue;
                if (p.ActiveDays.Contains(t.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))) return true;
            }
            return false;
        }
        /// <summary>
        /// Total active time in hours, the value used by the hour-based achievements.
        /// </summary>
        static double H(Profile p) { return p.ActiveSec / 3600.0; }

        /// <summary>
        /// Builds both tables once, before any member of this class is first used. Achievement
        /// goals are in the units their value functions return: hours, minutes, counts, levels or
        /// raw XP.
        /// </summary>
        static Game()
        {
            Achievements = new[]
            {
                A("first_steps", '\uF133', "First Steps", "Premiers pas",
                  "Complete your first session", "Termine ta première session",
                  p => p.Sessions, 1, 50),
                A("warm_up", '\uED5A', "Warm Up", "Échauffement",
                  "Edit for 1 hour in total", "Monte 1 heure au total",
                  H, 1, 100),
                A("serious", '\uE823', "Getting Serious", "Ça devient sérieux",
                  "Edit for 10 hours in total", "Monte 10 heures au total",
                  H, 10, 250),
                A("dedicated", '\uE916', "Dedicated", "Dévoué",
                  "Edit for 50 hours in total", "Monte 50 heures au total",
                  H, 50, 500),
                A("centurion", '\uE81C', "Centurion", "Centurion",
                  "Edit for 100 hours in total", "Monte 100 heures au total",
                  H, 100, 1000),
                A("quarter", '\uECC5', "Quarter Thousand", "Quart de millier",
                  "Work 250 hours total", "Travaille 250 heures au total",
                  H, 250, 2000),
                A("thousand", '\uE1CF', "Thousand Hours", "Mille heures",
                  "Work 1,000 hours total", "Travaille 1 000 heures au total",
                  H, 1000, 5000),
                A("in_the_zone", '\uE945', "In The Zone", "Dans la zone",
                  "Stay focused 1 hour in a single session", "Reste concentré 1 h dans une même session",
                  p => p.LongestSession / 3600.0, 1, 200),
                A("marathon", '\uEC4A', "Marathon", "Marathon",
                  "Edit 3 hours in a single session", "Monte 3 h dans une même session",
                  p => p.LongestSession / 3600.0, 3, 500),
                A("night_owl", '\uE708', "Night Owl", "Oiseau de nuit",
                  "Edit 10 minutes between midnight and 5 AM", "Monte 10 min entre minuit et 5 h",
                  p => p.OwlSec / 60.0, 10, 150),
                A("early_bird", '\uE706', "Early Bird", "Lève-tôt",
                  "Edit 10 minutes between 5 and 8 AM", "Monte 10 min entre 5 h et 8 h",
                  p => p.EarlySec / 60.0, 10, 150),
                A("weekend", '\uE787', "Weekend Warrior", "Guerrier du week-end",
                  "Edit on a Saturday and the Sunday after", "Monte un samedi et le dimanche suivant",
                  p => Weekend(p) ? 1 : 0, 1, 200),
                A("streak_3", '\uECAD', "On Fire", "En feu",
                  "Reach a 3-day streak", "Atteins une série de 3 jours",
                  p => p.BestStreak, 3, 150),
                A("streak_7", '\uECAD', "Unstoppable", "Inarrêtable",
                  "Reach a 7-day streak", "Atteins une série de 7 jours",
                  p => p.BestStreak, 7, 400),
                A("streak_30", '\uECAD', "Habit Formed", "Habitude prise",
                  "Reach a 30-day streak", "Atteins une série de 30 jours",
                  p => p.BestStreak, 30, 2000),
                A("first_render", '\uE768', "Ship It", "Envoie !",
                  "Finish your first render", "Termine ton premier rendu",
                  p => Stat("renders"), 1, 100),
                A("render_10", '\uE714', "Content Machine", "Machine à contenu",
                  "Finish 10 renders", "Termine 10 rendus",
                  p => Stat("renders"), 10, 300),
                A("render_100", '\uE722', "Studio", "Studio",
                  "Finish 100 renders", "Termine 100 rendus",
                  p => Stat("renders"), 100, 1500),
                A("cutter", '\uE8C6', "Cutter", "Coupeur",
                  "Make 100 edits (new clips or cuts)", "Fais 100 montages (clips ou coupes)",
                  p => Stat("edits"), 100, 150),
                A("butcher", '\uE8C6', "Butcher", "Boucher",
                  "Make 1,000 edits", "Fais 1 000 montages",
                  p => Stat("edits"), 1000, 600),
                A("editor_10k", '\uE9D2', "Ten Thousand Cuts", "Dix mille coupes",
                  "Make 10,000 edits", "Fais 10 000 montages",
                  p => Stat("edits"), 10000, 3000),
                A("fx_fiend", '\uE9E9', "FX Fiend", "Accro aux FX",
                  "Add 50 effects", "Ajoute 50 effets",
                  p => Stat("fx"), 50, 250),
                A("fx_wizard", '\uE790', "FX Wizard", "Sorcier des FX",
                  "Add 500 effects", "Ajoute 500 effets",
                  p => Stat("fx"), 500, 1000),
                A("keyframer", '\uE9D9', "Keyframer", "Keyframer",
                  "Add 100 Pan/Crop keyframes", "Ajoute 100 images clés Pan/Crop",
                  p => Stat("keys"), 100, 300),
                A("marker", '\uE7C1', "Cartographer", "Cartographe",
                  "Place 50 markers or regions", "Place 50 marqueurs ou régions",
                  p => Stat("markers"), 50, 150),
                A("saver", '\uE74E', "Ctrl+S Reflex", "Réflexe Ctrl+S",
                  "Save your project 100 times", "Enregistre ton projet 100 fois",
                  p => Stat("saves"), 100, 200),
                A("sessions_10", '\uE895', "Regular", "Habitué",
                  "Complete 10 sessions", "Fais 10 sessions",
                  p => p.Sessions, 10, 200),
                A("sessions_100", '\uE7FC', "Veteran", "Vétéran",
                  "Complete 100 sessions", "Fais 100 sessions",
                  p => p.Sessions, 100, 1000),
                A("level_10", '\uE734', "Level 10", "Niveau 10",
                  "Reach level 10", "Atteins le niveau 10",
                  p => Levels.Of(p.Xp), 10, 300),
                A("level_25", '\uE735', "Level 25", "Niveau 25",
                  "Reach level 25", "Atteins le niveau 25",
                  p => Levels.Of(p.Xp), 25, 800),
                A("level_50", '\uEB52', "Level 50", "Niveau 50",
                  "Reach level 50", "Atteins le niveau 50",
                  p => Levels.Of(p.Xp), 50, 2000),
                A("gold", '\uE7BE', "Gold Rush", "Ruée vers l'or",
                  "Reach Gold rank", "Atteins le rang Gold",
                  p => p.Xp, 35000, 500),
                A("diamond", '\uEA80', "Shine Bright", "Brille",
                  "Reach Diamond rank", "Atteins le rang Diamond",
                  p => p.Xp, 250000, 2000),
                A("weekly", '\uE930', "Weekly Champion", "Champion de la semaine",
                  "Clear all 5 weekly targets", "Valide les 5 objectifs d'une semaine",
                  p => p.WeeksCleared, 1, 500),
                A("collector", '\uEA86', "Completionist", "Complétiste",
                  "Unlock 25 achievements", "Débloque 25 succès",
                  p => p.Unlocked.Count, 25, 1500),
            };

            // Goals use the units of their stats: focus and night in minutes, session as stored by
            // WeekMax, the rest as counts. Diff sets the display order in ThisWeek.
            Pool = new[]
            {
                W("warmup",    "focus",   60,  1, 100, "Warm-Up", "Échauffement", "Focus 1 hour in VEGAS", "Concentre-toi 1 heure dans VEGAS"),
                W("deep_work", "focus",  300,  3, 300, "Deep Work", "Travail profond", "Focus 5 hours in VEGAS", "Concentre-toi 5 heures dans VEGAS"),
                W("grind",     "focus",  600,  4, 450, "The Grind", "Le grind", "Focus 10 hours in VEGAS", "Concentre-toi 10 heures dans VEGAS"),
                W("clips",     "edits",  150,  2, 200, "Clip Machine", "Machine à clips", "Make 150 edits (new clips or cuts)", "Fais 150 montages (clips ou coupes)"),
                W("chop",      "edits",  500,  4, 400, "Chop Shop", "Découpe intensive", "Make 500 edits", "Fais 500 montages"),
                W("ship",      "renders",  1,  1, 100, "Ship It", "Envoie !", "Finish a render", "Termine un rendu"),
                W("ship3",     "renders",  3,  2, 250, "Triple Drop", "Triple sortie", "Finish 3 renders", "Termine 3 rendus"),
                W("fx",        "fx",      15,  2, 150, "FX Lab", "Labo FX", "Add 15 effects to clips", "Ajoute 15 effets aux clips"),
                W("keys",      "keys",    30,  3, 200, "Keyframe Artist", "Artiste des images clés", "Add 30 Pan/Crop keyframes", "Ajoute 30 images clés Pan/Crop"),
                W("days",      "days",     5,  3, 300, "Daily Grind", "Tous les jours", "Edit on 5 different days", "Monte 5 jours différents"),
                W("night",     "night",   60,  2, 150, "Night Shift", "Équipe de nuit", "Edit 1 hour after 10 PM", "Monte 1 heure après 22 h"),
                W("marathon",  "session", 120, 3, 250, "Marathon", "Marathon", "One session of 2 hours", "Une session de 2 heures"),
                W("saves",     "saves",    20, 1, 100, "Safe Player", "Prudent", "Save your project 20 times", "Enregistre ton projet 20 fois"),
                W("markers",   "markers",  20, 2, 120, "Map Maker", "Cartographe", "Place 20 markers or regions", "Place 20 marqueurs ou régions"),
                W("trims",     "trims",   300, 2, 150, "Fine Tuning", "Peaufinage", "Move or trim clips 300 times", "Déplace ou rogne des clips 300 fois"),
                W("tracks",    "tracks",   10, 1, 100, "Layer Cake", "Mille-feuille", "Create 10 tracks", "Crée 10 pistes"),
            };
        }
    }
}

/*
 * Checks the rules the jobs rest on, and their error paths, each test on its own. The pure rule
 * tests run through WithProfile: a blank profile on the UI thread, so no timer tick interleaves,
 * with the live profile restored afterwards. The tests on edit caps, away time, the name sheet,
 * photos and the server drive the loaded module through Host instead, with real pointer input, the
 * panel and the local ranking server. The last test stops and restarts that server on the same
 * port, so Host.Api stays valid.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ScriptPortal.Vegas;
using TeldaRen;
using Xunit;

// The rules and error paths the jobs rest on
[Collection("host")]
public class RuleTests {
	public RuleTests() { Host.Fresh(); }

	// Runs on the UI thread with a fresh profile, so no tick interferes, then puts the live one back
	static void WithProfile(Action<Profile> test) {
		Host.Ui(() => {
			Profile live = Game.CurrentProfile;
			// Week is set to the current week index, so the first counter change does not roll the
			// week over.
			Game.CurrentProfile = new Profile { Lang = 0, Week = Game.WeekIndex.ToString(CultureInfo.InvariantCulture) };
			try { test(Game.CurrentProfile); } finally { Game.CurrentProfile = live; }
		});
	}

	[Fact]
	public void XpKeepsFractionsAndTheHourlyBonusIsCapped() {
		WithProfile(p => {
			// Clears the static fractional carry: 0.4 pays 0 XP, then 0.7 brings the carry to 1.1,
			// paying 1 and keeping 0.1.
			typeof(Game).GetField("xpFrac", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0.0);
			Game.AddXp(0.4);
			Assert.Equal(0, p.Xp);
			Game.AddXp(0.7);
			Assert.Equal(1, p.Xp);

			// With 100 already paid in the current hour, 50 asked gives 20 and 5 gives 0, so the
			// hour's cap is reached at 120.
			p.BonusHour = DateTime.Now.ToString("yyyyMMddHH", CultureInfo.InvariantCulture);
			p.BonusXp = 100;
			Assert.Equal(20, Game.Bonus(50), 6);
			Assert.Equal(0, Game.Bonus(5), 6);
			// An old hour stamp starts a new hour, so the full 5 is given.
			p.BonusHour = "2000010100";
			Assert.Equal(5, Game.Bonus(5), 6);
		});
	}

	[Fact]
	public void WeeklyCountersRollOverAndSessionKeepsTheBest() {
		WithProfile(p => {
			// A stored week that differs from the current one makes the next Count roll over: the
			// weekly counter restarts, so 7 becomes 1, and the cleared list empties.
			p.Week = "1"; p.WeekStats["edits"] = 7; p.WeekCleared.Add("clips");
			Game.Count("edits", 1);
			Assert.Equal(1, Game.WStat("edits"));
			Assert.Empty(p.WeekCleared);
			Assert.Equal(1, Game.Stat("edits"));
			// WeekMax keeps the larger value: 30, then 10, leaves 30.
			Game.WeekMax("session", 30);
			Game.WeekMax("session", 10);
			Assert.Equal(30, Game.WStat("session"));
		});
	}

	[Fact]
	public void ActiveDaysStreaksAndHourBuckets() {
		var day = new DateTime(2026, 3, 10, 14, 0, 0);
		WithProfile(p => {
			// One more second brings the day to 60, and the day must then be listed as active.
			p.Day = "2026-03-10"; p.DaySec = 59;
			Game.ActiveSecond(day);
			Assert.Contains("2026-03-10", p.ActiveDays);
			Assert.Equal(1, Game.Stat("days"));

			// 899 plus one reaches 900 seconds; with the last streak day just before, the streak
			// goes from 4 to 5.
			p.DaySec = 899; p.LastStreakDay = "2026-03-09"; p.Streak = 4;
			Game.ActiveSecond(day);
			Assert.Equal(5, p.Streak);
			Assert.Equal(5, p.BestStreak);

			// A gap of a day resets the streak to 1, and the best stays 5.
			p.Day = "2026-03-12"; p.DaySec = 899; p.LastStreakDay = "2026-03-10";
			Game.ActiveSecond(day.AddDays(2));
			Assert.Equal(1, p.Streak);
			Assert.Equal(5, p.BestStreak);

			Game.ActiveSecond(new DateTime(2026, 3, 12, 3, 0, 0));
			Game.ActiveSecond(new DateTime(2026, 3, 12, 6, 0, 0));
			Game.ActiveSecond(new DateTime(2026, 3, 12, 23, 0, 0));
			Assert.Equal(1, p.OwlSec);
			Assert.Equal(1, p.EarlySec);
			// Two of the three seconds count toward the weekly night figure, which is kept in
			// minutes: 2/60.
			Assert.Equal(2 / 60.0, Game.WStat("night"), 9);
		});
	}

	[Fact]
	public void WeeklyDrawAndWeeklyChampionOnceAWeek() {
		Weekly[] week = Game.ThisWeek;
		Assert.Equal(5, week.Select(w => w.Stat).Distinct().Count());
		// Expects five targets on different stats, sorted by rising difficulty, and the same draw
		// on a second read.
		Assert.Equal(week.OrderBy(w => w.Diff).Select(w => w.Diff), week.Select(w => w.Diff));
		Assert.Equal(week.Select(w => w.Id), Game.ThisWeek.Select(w => w.Id));
		WithProfile(p => {
			foreach (Weekly w in week) p.WeekStats[w.Stat] = w.Goal;
			Game.Check();
			// Clearing every target counts one cleared week, and a repeat Check must not count it
			// again.
			Assert.Equal(1, p.WeeksCleared);
			Game.Check();
			Assert.Equal(1, p.WeeksCleared);
			Assert.True(p.Unlocked.ContainsKey("weekly"));
		});
	}

	[Fact]
	public void RankAndLevelBoundaries() {
		Assert.Equal("IRON", Ranks.Of(-5).Name);
		Assert.Equal("IRON", Ranks.Of(2499).Name);
		Assert.Equal("BRONZE", Ranks.Of(2500).Name);
		Assert.Equal("RADIANT", Ranks.Of(1000000).Name);
		Assert.Null(Ranks.Next(Ranks.Of(1000000)));
		long into, need;
		Assert.Equal(1, Levels.Of(999));
		Assert.Equal(2, Levels.Of(1000));
		// Level 3 starts at 2500-300 = 2200 XP and spans 1400, so level 4 would begin at 3600.
		Assert.Equal(3, Levels.Of(2500, out into, out need));
		Assert.Equal(300, into);
		Assert.Equal(1400, need);
	}

	[Fact]
	public void TranslationFallsBackToEnglishAndReordersPlaceholders() {
		WithProfile(p => {
			p.Lang = 7;
			// The translated pattern puts {1} before {0}, so 2 appears before 5.
			Assert.Equal("距离 2 级还差 5 XP", Localizer.Format("{0} XP avant le niveau {1}", "{0} XP to level {1}", 5, 2));
			Assert.Equal("No such text", Localizer.Translate("Pas de texte", "No such text"));
			p.Lang = 42;
			// An out-of-range language must still resolve to a valid table index.
			Assert.InRange(Localizer.Lang, 0, Localizer.Codes.Length - 1);
		});
	}

	[Fact]
	public void AnUnreadableProfileIsKeptAsBad() {
		string file = Path.Combine(Game.Root, "profile.json");
		Host.Ui(() => {
			Profile live = Game.CurrentProfile;
			Game.Save(true);
			string saved = File.ReadAllText(file);
			try {
				// Malformed JSON must be moved aside unchanged to .bad, and a new profile with 0
				// XP and a fresh id started.
				File.WriteAllText(file, "{ not json");
				Game.CurrentProfile = new Profile();
				Game.Load();
				Assert.Equal("{ not json", File.ReadAllText(file + ".bad"));
				Assert.Equal(0, Game.CurrentProfile.Xp);
				Assert.NotEqual("", Game.CurrentProfile.Id);
			} finally { Game.CurrentProfile = live; File.WriteAllText(file, saved); }
		});
	}

	[Fact]
	public void LogRestartsPastItsSize() {
		string file = Path.Combine(Game.Root, "ranked.log");
		// Pushes the log past 200000 characters, so the next Write starts it over, small and
		// holding only the new line.
		File.AppendAllText(file, new string('x', 200001));
		Log.Write("after roll");
		Assert.True(new FileInfo(file).Length < 1000);
		Assert.Contains("after roll", File.ReadAllText(file));
	}

	/// <summary>
	/// Adds clips to the first track; callers make sure a track exists first.
	/// </summary>
	static void Paste(int clips) {
		Host.Ui(() => {
			Track t = Host.Vegas.Project.Tracks[0];
			for (int i = 0; i < clips; i++) t.Events.Add(new AudioEvent());
			Host.Vegas.Raise("TrackEventCountChanged");
		});
	}

	static double Edits(int clips) {
		double before = Host.Ui(() => Game.Stat("edits"));
		Paste(clips);
		Host.Wiggle(2);
		// Returns early on any change; when nothing is paid it simply waits out the 1.5 s and
		// reports 0.
		Host.Until(() => Game.Stat("edits") != before, 1500);
		return Host.Ui(() => Game.Stat("edits")) - before;
	}

	[Fact]
	public void EditsAreCappedPerChangeAndPerMinute() {
		Host.Ui(() => { if (Host.Vegas.Project.Tracks.Count == 0) Host.Vegas.Project.Tracks.Add(new AudioTrack()); });
		// An empty paste plus input lets any pending scan settle before counting starts.
		Paste(0);
		Host.Wiggle(3);
		// Past second 40, sleeps into the next minute: at second 45 it sleeps 17 s, waking near
		// second 2, so all four pastes share one minute.
		if (DateTime.UtcNow.Second > 40) Thread.Sleep((62 - DateTime.UtcNow.Second) * 1000);
		Action fresh = () => Host.Ui(() => ((IDictionary)typeof(Tracker).GetField("limits", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear());
		fresh();
		try {
			// 30 clips pay 20, the per-change cap; two pastes of 25 pay 20 each; after 60 paid in
			// the minute, 5 more pay nothing.
			Assert.Equal(20, Edits(30));
			Assert.Equal(20, Edits(25));
			Assert.Equal(20, Edits(25));
			Assert.Equal(0, Edits(5));
		} finally { fresh(); }	// the other tests start with this minute's allowance
	}

	[Fact]
	public void AwayChangesAreNotPaidButACompleteRenderIs() {
		Host.Ui(() => { if (Host.Vegas.Project.Tracks.Count == 0) Host.Vegas.Project.Tracks.Add(new AudioTrack()); });
		// No input is sent, so this waits for the idle timeout to make the tracker inactive.
		Assert.True(Host.Until(() => !Tracker.Active, 12000));
		Host.Ui(() => Tracker.InSession = false);
		double edits = Host.Ui(() => Game.Stat("edits")), renders = Host.Ui(() => Game.Stat("renders"));
		Paste(3);
		// Leaves time for a scan; the clips pasted while away must not be paid.
		Thread.Sleep(2500);
		Assert.Equal(edits, Host.Ui(() => Game.Stat("edits")));
		// A canceled render must not count, but a complete one counts even while away.
		Host.Ui(() => Host.Vegas.RaiseRenderFinished(RenderStatus.Canceled));
		Assert.Equal(renders, Host.Ui(() => Game.Stat("renders")));
		Host.Ui(() => Host.Vegas.RaiseRenderFinished(RenderStatus.Complete));
		Assert.Equal(renders + 1, Host.Ui(() => Game.Stat("renders")));
		// back at work, only the new clip counts
		Host.Wiggle(2);
		// The three clips pasted while away are not paid late.
		Assert.Equal(1, Edits(1));
	}

	[Fact]
	public void TheNameRuleOfTheProfileSheet() {
		var panel = Host.Panel();
		string name = Host.Ui(() => Game.CurrentProfile.Name);
		TextBox box = Host.Ui(() => panel.Controls.OfType<TextBox>().Single());
		// Too short, 21 characters and a slash must each keep the sheet open with an error and
		// leave the name unchanged.
		foreach (string bad in new[] { "a", new string('b', 21), "no/slash" }) {
			Host.Call(panel, "Open", "setup");
			Host.Ui(() => box.Text = bad);
			Host.Click(panel, "dojoin");
			Assert.Equal("setup", Host.Get<string>(panel, "overlay"));
			Assert.NotEqual("", Host.Get<string>(panel, "setupError"));
			Assert.Equal(name, Host.Ui(() => Game.CurrentProfile.Name));
		}
		// Accented letters, underscore, digit, dot and hyphen must be accepted.
		Host.Ui(() => box.Text = "Zoë_1.-x");
		Host.Click(panel, "dojoin");
		Assert.Equal("Zoë_1.-x", Host.Ui(() => Game.CurrentProfile.Name));
		Host.Ui(() => Game.CurrentProfile.Name = name);
	}

	[Fact]
	public void PhotosAreCroppedSmallAndBadFilesRefused() {
		string error = null;
		Assert.True(Host.Ui(() => Avatars.SetMine(JobTests.Photo(4000, 3000), out error)));
		// The stored file must stay under 60 KiB (61440 bytes).
		Assert.True(new FileInfo(Avatars.MinePath).Length < 61440);
		Assert.Equal(160, Host.Ui(() => Avatars.Mine.Height));

		string junk = Path.Combine(Host.Config, "junk.png");
		File.WriteAllText(junk, "not an image");
		Assert.False(Host.Ui(() => Avatars.SetMine(junk, out error)));
		Assert.Equal("Can't read this image. Pick a JPEG or PNG.", error);
		string huge = Path.Combine(Host.Config, "huge.png");
		// A sparse 31 MiB file must be refused by size alone, with the 30 MB message.
		using (var f = File.Create(huge)) f.SetLength(31 * 1024 * 1024);
		Assert.False(Host.Ui(() => Avatars.SetMine(huge, out error)));
		Assert.Equal("Image too large (30 MB max).", error);
	}

	[Fact]
	public void ARejectedPhotoGivesTheServersMessage() {
		JobTests.Online("Ada Lovelace");
		// Corrupts the stored photo and marks an upload pending; the sync must surface the
		// server's message and clear the pending operation.
		File.WriteAllText(Avatars.MinePath, "not a jpeg");
		Host.Ui(() => Game.CurrentProfile.AvatarOp = 1);
		JobTests.Refresh();
		Assert.Equal("Image rejected by the server.", Host.Ui(() => TeldaRen.Online.AvatarError));
		Assert.Equal(0, Host.Ui(() => Game.CurrentProfile.AvatarOp));
	}

	[Fact]
	public void MyRowOutsideTheTopAndAMissingServer() {
		JobTests.Online("Ada Lovelace");
		var panel = Host.Panel();
		Host.Call(panel, "Close");
		try {
			long xp = Host.Ui(() => Game.CurrentProfile.Xp);
			// Fifty players above us fill the 50-row board, so our row is absent while Me carries
			// our rank beyond 50.
			for (int i = 0; i < 50; i++)
				Host.Http("POST", "", "{\"id\":\"top" + i + "\",\"token\":\"t\",\"name\":\"Top" + i + "\",\"xp\":" + (xp + 1000 + i) + "}");
			JobTests.Refresh();
			Assert.Equal(50, Host.Ui(() => TeldaRen.Online.Board.Count));
			Assert.DoesNotContain(Host.Ui(() => TeldaRen.Online.Board), r => r.You);
			int rank = Host.Ui(() => TeldaRen.Online.Me.Rank);
			Assert.True(rank > 50);
			Host.Click(panel, "tab0");
			// The panel must still draw our own row under its real rank.
			Assert.True(Host.HasHit(panel, "row" + rank + "Ada Lovelace"));
		} finally { Host.StopServer(); }

		// Unsetting Loaded makes the refresh go to the stopped server, which must end in Failed
		// and a retry button.
		Host.Ui(() => TeldaRen.Online.Loaded = false);
		JobTests.Refresh();
		Assert.True(Host.Ui(() => TeldaRen.Online.Failed));
		Host.Paint(panel);
		Assert.True(Host.HasHit(panel, "retry"));
		// Restarts on the same port, so the retry must load.
		Host.StartServer();
		Host.Click(panel, "retry");
		Assert.True(Host.Until(() => !TeldaRen.Online.Busy && TeldaRen.Online.Loaded));
	}
}

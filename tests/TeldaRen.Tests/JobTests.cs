/*
 * Runs end-to-end checks on the module that Host loaded, with one test for each user-facing job:
 * the Tools command and dock, focus tracking, edit counting, profile storage, achievements, weekly
 * targets, drawing, the profile sheet, leaderboard sync, settings, toasts, translation and the
 * log. Every read or change of Game, Tracker, Online, Avatars or the panel goes through Host.Ui,
 * so it runs on the thread that owns the forms and the tracker's Forms timer. Panel actions go
 * through Host.Click, which paints first and then clicks the centre of the area drawn under a hit
 * key. Photo, Online and Refresh are internal so RuleTests can reuse them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ScriptPortal.Vegas;
using TeldaRen;
using Xunit;

// One test for each job, through the extension as the host loads it
[Collection("host")]
public class JobTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so this resets language and the answered profile
	/// sheet before every test.
	/// </summary>
	public JobTests() { Host.Fresh(); }

	/// <summary>
	/// Lives under Game.Root, which Job01 checks is inside the per-run temp folder, so deleting it
	/// here touches only test data.
	/// </summary>
	static string ProfileFile { get { return Path.Combine(Game.Root, "profile.json"); } }

	/// <summary>
	/// Repeated calls with the same size overwrite the same file. Job09 passes 800×600 and
	/// RuleTests passes 4000×3000, and both expect a 160-pixel result.
	/// </summary>
	internal static string Photo(int w, int h) {
		string f = Path.Combine(Host.Config, "photo" + w + "x" + h + ".png");
		using (var b = new Bitmap(w, h))
		using (var g = Graphics.FromImage(b)) {
			g.Clear(Color.SteelBlue);
			g.FillEllipse(Brushes.Orange, w / 4, h / 4, w / 2, h / 2);
			b.Save(f, ImageFormat.Png);
		}
		return f;
	}

	/// <summary>
	/// Only flips local state; nothing reaches the server until a caller runs Refresh.
	/// </summary>
	internal static void Online(string name) {
		Host.Ui(() => { Game.CurrentProfile.Name = name; Game.CurrentProfile.Online = true; });
	}

	/// <summary>
	/// The first wait lets any sync already in flight end, so what is read afterwards comes from
	/// this forced refresh. The second wait fails the test if it hasn't finished within Until's
	/// default 20 s.
	/// </summary>
	internal static void Refresh() {
		Assert.True(Host.Until(() => !TeldaRen.Online.Busy));
		Host.Ui(() => TeldaRen.Online.Refresh(true));
		Assert.True(Host.Until(() => !TeldaRen.Online.Busy));
	}

	[Fact]
	public void Job01_LoadAddsAToolsCommandWithItsIcon() {
		// Follows from XDG_CONFIG_HOME being set before the module loaded.
		Assert.StartsWith(Host.Config, Game.Root);
		Assert.Equal("TeldaRen", Host.Command.DisplayName);
		Assert.Equal(Path.Combine(Game.Root, "icon16.png"), Host.Command.IconFile);
		using (var icon = Image.FromFile(Host.Command.IconFile)) Assert.Equal(16, icon.Width);
		// the tracker started: the profile is loaded and the host's events are hooked
		Assert.NotEqual("", Host.Ui(() => Game.CurrentProfile.Id));
		// Reads the event's backing delegate by reflection; it stays null while no handler is
		// attached.
		Assert.NotNull(typeof(Vegas).GetField("ProjectSaved", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Host.Vegas));
	}

	[Fact]
	public void Job02_CommandOpensOneDockAndClosingTheHostSaves() {
		// Panel opens the dock if none exists, so invoking the command again must not add a second
		// one, which Single checks.
		Host.Panel();
		Host.Ui(() => Host.Command.Invoke());
		RankedDock dock = Host.Ui(() => Host.Docks().Single());
		Assert.Equal("TeldaRen", Host.Ui(() => dock.FindForm().Text));
		// The checked state is read after the popup is raised, and it must show the dock as open.
		Host.Ui(() => Host.Command.RaiseMenuPopup());
		Assert.True(Host.Command.Checked);

		// Deleting first proves the file checked below is written by the close handler, not left
		// over from an earlier save.
		File.Delete(ProfileFile);
		Host.Ui(() => Host.Vegas.AppWindowClosed());
		Assert.True(File.Exists(ProfileFile));
		// the host goes on for the other tests
		Host.Ui(() => ((System.Windows.Forms.Timer)typeof(Tracker).GetField("tick", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Start());
	}

	[Fact]
	public void Job03_FocusTimeCountsWithInputAndPausesWithout() {
		// Real pointer motion gives the tracker input to see; Until then waits for both the active
		// flag and an open session.
		Host.Wiggle(2);
		Assert.True(Host.Until(() => Tracker.Active && Tracker.InSession));
		long sec = Host.Ui(() => Tracker.SessionSec), active = Host.Ui(() => Game.CurrentProfile.ActiveSec);
		double focus = Host.Ui(() => Game.WStat("focus"));
		Host.Wiggle(3);
		// Three seconds of input must add at least two, which leaves a second of slack for timer
		// phase.
		Assert.True(Host.Ui(() => Tracker.SessionSec) >= sec + 2);
		Assert.True(Host.Ui(() => Game.CurrentProfile.ActiveSec) >= active + 2);
		Assert.True(Host.Ui(() => Game.WStat("focus")) > focus);
		Assert.Equal(1.0, Host.Ui(() => Tracker.Multiplier));
		// no input past the auto-pause time (5 s)
		Assert.True(Host.Until(() => Tracker.State == "PAUSED", 12000));
		// Pausing changes only the state; the session stays open.
		Assert.True(Host.Ui(() => Tracker.InSession));
	}

	[Fact]
	public void Job04_EditsAreCountedAfterTheScan() {
		Vegas v = Host.Vegas;
		// Input first, so the tracker is active; RuleTests shows that changes made while away are
		// not paid.
		Host.Wiggle(1);
		var t = new VideoTrack();
		// Adding this track and letting a scan run before the baseline keeps it out of the deltas
		// below.
		Host.Ui(() => { v.Project.Tracks.Add(t); v.Raise("TrackCountChanged"); });
		Host.Wiggle(2);
		string[] stats = { "edits", "fx", "keys", "markers", "tracks", "trims", "saves" };
		// The order matches the expected deltas in the assertion below.
		double[] before = Host.Ui(() => stats.Select(Game.Stat).ToArray());
		// One batch of changes whose expected deltas pair up as follows: fx is 2 (event effect
		// plus track effect), markers 1 (the region), tracks 1 (the audio track) and saves 1
		// (ProjectSaved).
		Host.Ui(() => {
			var e = new VideoEvent();
			e.Effects.Add("fx"); e.VideoMotion.Keyframes.Add(1);
			t.Events.Add(e); t.Effects.Add("fx");
			v.Project.Regions.Add(0);
			v.Project.Tracks.Add(new AudioTrack());
			v.Raise("TrackEventCountChanged");
			v.Raise("TrackEventTimeChanged");
			v.Raise("ProjectSaved");
		});
		Host.Wiggle(2);
		// Waits for the scan to count the one new event before taking the second snapshot.
		Assert.True(Host.Until(() => Game.Stat("edits") == before[0] + 1));
		double[] after = Host.Ui(() => stats.Select(Game.Stat).ToArray());
		Assert.Equal(new[] { 1.0, 2, 1, 1, 1, 1, 1 }, after.Zip(before, (a, b) => a - b).ToArray());

		// no scan while playing: it runs once playback stops
		Host.Ui(() => { v.Raise("PlaybackStarted"); t.Events.Add(new VideoEvent()); v.Raise("TrackEventCountChanged"); });
		// Two seconds of input would normally let a scan run, but edits must stay unchanged while
		// playing.
		Host.Wiggle(2);
		Assert.Equal(after[0], Host.Ui(() => Game.Stat("edits")));
		Host.Ui(() => v.Raise("PlaybackStopped"));
		Host.Wiggle(2);
		// The held-back scan now counts the single event added during playback.
		Assert.True(Host.Until(() => Game.Stat("edits") == after[0] + 1));
	}

	[Fact]
	public void Job05_ProfileIsKeptAcrossARestart() {
		// Holding the UI thread keeps the tracker's Forms timer from ticking between save, swap
		// and reload.
		Host.Ui(() => {
			Profile live = Game.CurrentProfile;
			live.Xp += 1234;
			Game.Save(true);
			Game.CurrentProfile = new Profile();
			Game.Load();
			Assert.Equal(live.Xp, Game.CurrentProfile.Xp);
			Assert.Equal(live.Id, Game.CurrentProfile.Id);
			// No temp file may be left once the save has finished.
			Assert.False(File.Exists(ProfileFile + ".tmp"));
			// Puts the live instance back so the tracker and later tests keep working on it.
			Game.CurrentProfile = live;
		});
	}

	[Fact]
	public void Job06_AnAchievementUnlocksOnceWithAToast() {
		var panel = Host.Panel();
		// Closes any overlay an earlier test left open, so tab clicks reach the panel.
		Host.Call(panel, "Close");
		// The index becomes part of the "ach" hit key checked at the end.
		int ship = Array.FindIndex(Game.Achievements, a => a.Id == "first_render");
		Host.Ui(() => {
			Profile p = Game.CurrentProfile;
			p.Unlocked.Remove("first_render");
			// At least one render is needed for Check to unlock it.
			p.Stats["renders"] = Math.Max(1, Game.Stat("renders"));
			Game.Check();
			Assert.True(p.Unlocked.ContainsKey("first_render"));
			long xp = p.Xp;
			int toasts = ((System.Collections.ICollection)Host.Get<object>(panel, "toasts")).Count;
			// A second Check on an already unlocked achievement must pay no XP and queue no toast.
			Game.Check();
			Assert.Equal(xp, p.Xp);
			Assert.Equal(toasts, ((System.Collections.ICollection)Host.Get<object>(panel, "toasts")).Count);
		});
		Host.Click(panel, "tab1");
		// The private Fresh method must report the just-unlocked achievement as new.
		Assert.True(Host.Ui(() => (bool)typeof(RankedPanel).GetMethod("Fresh", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.Invoke(panel, new object[] { Game.Achievements[ship], ship })));
		Host.Paint(panel);
		Assert.True(Host.HasHit(panel, "ach" + ship));
	}

	[Fact]
	public void Job07_AClearedWeeklyTargetPaysItsReward() {
		var panel = Host.Panel();
		Host.Call(panel, "Close");
		Host.Ui(() => {
			Weekly w = Game.ThisWeek[0];
			Profile p = Game.CurrentProfile;
			// A max-type target stores a best value, so recording the goal clears it. A counted
			// target gets one more than it lacks: with goal 10 and 3 done it adds 8, reaching 11.
			if (w.Max) Game.WeekMax(w.Stat, w.Goal); else Game.Count(w.Stat, w.Goal - Game.WStat(w.Stat) + 1);
			long xp = p.Xp;
			Game.Check();
			Assert.Contains(w.Id, p.WeekCleared);
			// The assertion allows more XP than the reward alone.
			Assert.True(p.Xp >= xp + w.Reward);
			// Progress must stop at the goal even though the counter went one past it.
			Assert.Equal(w.Goal, Game.Progress(w));
		});
		Host.Click(panel, "tab2");
		Host.Click(panel, "dot0");
		Assert.Equal(0, Host.Get<int>(panel, "weekIdx"));
		// The progress count stands over the right end of the lit segments
		Color text = Host.Ui(() => UiStyle.Text);
		using (Bitmap b = Host.Paint(panel)) {
			// For each row, counts the pixels exactly in UiStyle.Green.
			int[] lit = Enumerable.Range(0, b.Height).Select(y => Enumerable.Range(0, b.Width).Count(x => b.GetPixel(x, y).ToArgb() == UiStyle.Green.ToArgb())).ToArray();
			// Top edge of the progress bar: the first row from 30 down where six rows in a row
			// each hold over 100 green pixels. The last start, Height-11, keeps all six rows
			// inside the bitmap.
			int top = Enumerable.Range(30, b.Height - 40).First(y => Enumerable.Range(y, 6).All(r => lit[r] > 100));
			// Rightmost green pixel four rows into the bar marks the end of the lit segments.
			int right = Enumerable.Range(0, b.Width).Last(x => b.GetPixel(x, top + 4).ToArgb() == UiStyle.Green.ToArgb());
			// Searches a 40-pixel-wide band from 22 to 9 rows above the bar for a pixel whose
			// summed RGB distance to the text colour is under 60, which tolerates anti-aliased
			// glyph edges.
			Assert.Contains(Enumerable.Range(top - 22, 14).SelectMany(y => Enumerable.Range(right - 40, 40).Select(x => b.GetPixel(x, y))),
				c => Math.Abs(c.R - text.R) + Math.Abs(c.G - text.G) + Math.Abs(c.B - text.B) < 60);
		}
	}

	[Fact]
	public void Job08_NineDistinctEmblemsAndTheRanksSheet() {
		var drawn = Enumerable.Range(0, 9).Select(i => {
			using (var b = new Bitmap(64, 64)) {
				// PNG bytes as base64 turn each emblem into a comparable string, so nine distinct
				// strings mean no two emblems are pixel-identical.
				using (var g = Graphics.FromImage(b)) Art.Emblem(g, i, new RectangleF(0, 0, 64, 64), .5f, false);
				var ms = new MemoryStream(); b.Save(ms, ImageFormat.Png);
				return Convert.ToBase64String(ms.ToArray());
			}
		}).ToList();
		Assert.Equal(9, drawn.Distinct().Count());

		var panel = Host.Panel();
		Host.Call(panel, "Close");
		// Clicking the emblem must open the ranks overlay, and painting that overlay must not log
		// a paint error.
		Host.Click(panel, "emblem");
		Assert.Equal("ranks", Host.Get<string>(panel, "overlay"));
		Host.Paint(panel);
		Host.Call(panel, "Close");
	}

	[Fact]
	public void Job09_ProfileSheetTakesAValidNameAndAPhoto() {
		var panel = Host.Panel();
		Host.Call(panel, "Open", "setup");
		TextBox box = Host.Ui(() => panel.Controls.OfType<TextBox>().Single());
		// Leading, trailing and repeated inner spaces must collapse to single spaces.
		Host.Ui(() => box.Text = "  Ada   Lovelace ");
		Host.Click(panel, "dojoin");
		Assert.Equal("Ada Lovelace", Host.Ui(() => Game.CurrentProfile.Name));
		Assert.True(Host.Ui(() => Game.CurrentProfile.Online));
		// An accepted name closes the sheet, leaving overlay empty.
		Assert.Equal("", Host.Get<string>(panel, "overlay"));

		string error;
		Assert.True(Host.Ui(() => Avatars.SetMine(Photo(800, 600), out error)));
		// RuleTests expects 160 for the height of a 4:3 photo too, so the stored photo ends up
		// 160×160.
		Assert.Equal(160, Host.Ui(() => Avatars.Mine.Width));
		Host.Paint(panel);
	}

	[Fact]
	public void Job10_LeaderboardShowsServerRowsInOrder() {
		Online("Ada Lovelace");
		long xp = Host.Ui(() => Game.CurrentProfile.Xp);
		// Posted straight to the server with 100000 more XP, so that player must rank above us.
		Host.Http("POST", "", "{\"id\":\"zed\",\"token\":\"z\",\"name\":\"Zed\",\"xp\":" + (xp + 100000) + "}");
		Refresh();
		var board = Host.Ui(() => TeldaRen.Online.Board);
		int mine = board.FindIndex(r => r.You);
		Assert.True(mine > board.FindIndex(r => r.Name == "Zed"));
		Assert.Equal("Ada Lovelace", board[mine].Name);
		// Ranks are 1-based, so our index plus one equals our rank.
		Assert.Equal(mine + 1, board[mine].Rank);

		var panel = Host.Panel();
		Host.Call(panel, "Close");
		Host.Click(panel, "tab0");
		// Row hit keys are "row", then the rank, then the name.
		Host.Click(panel, "row" + board[mine].Rank + "Ada Lovelace");
		Assert.Equal("card", Host.Get<string>(panel, "overlay"));
		Host.Paint(panel);
		Host.Call(panel, "Close");
	}

	[Fact]
	public void Job11_SyncPushesTheProfileAndPhotosTravel() {
		Online("Ada Lovelace");
		string error;
		Assert.True(Host.Ui(() => Avatars.SetMine(Photo(300, 300), out error)));
		Refresh();
		string avatar = Host.Ui(() => Game.CurrentProfile.Avatar);
		// Once the sync has run, no avatar operation may be pending, and the profile holds the
		// server's file name: 36 hex-or-dash characters plus .jpg.
		Assert.Equal(0, Host.Ui(() => Game.CurrentProfile.AvatarOp));
		Assert.Matches(@"^[0-9a-f-]{36}\.jpg$", avatar);
		Assert.Contains("\"avatar\":\"" + avatar + "\"", Host.Http("GET", "?limit=50&me=" + Host.Ui(() => Game.CurrentProfile.Id)));

		// another player's photo is downloaded once, then served from the cache
		Host.Http("POST", "", "{\"id\":\"pix\",\"token\":\"p\",\"name\":\"Pix\",\"xp\":5}");
		// Uploads our own JPEG as another player's photo. Splitting on quotes, piece 3 is the
		// first string value: a reply shaped {"avatar":"x.jpg"} gives "x.jpg".
		string reply = Host.Http("POST", "/avatar", "{\"id\":\"pix\",\"token\":\"p\",\"image\":\"" + Convert.ToBase64String(File.ReadAllBytes(Avatars.MinePath)) + "\"}");
		string other = reply.Split('"')[3];
		// The first lookup has nothing yet; polling Get must later return the image, and a copy
		// must then sit in the avatars cache folder.
		Assert.Null(Host.Ui(() => Avatars.Get(other)));
		Assert.True(Host.Until(() => Avatars.Get(other) != null));
		Assert.True(File.Exists(Path.Combine(Game.Root, "avatars", other)));

		Host.Ui(() => Avatars.RemoveMine());
		Refresh();
		// Removing the photo and syncing must clear the profile's avatar name.
		Assert.Equal("", Host.Ui(() => Game.CurrentProfile.Avatar));
	}

	[Fact]
	public void Job12_SettingsChangeThemeLanguageAndFollowTheHostSkin() {
		var panel = Host.Panel();
		// The finally block restores theme 0, language 0, sound 2 and idle 5, which the other
		// tests rely on.
		try {
			Host.Call(panel, "Open", "settings");
			// Option keys are "opt", a letter for the setting (t theme, l language, s sound, i
			// idle), then the choice index.
			Host.Click(panel, "optt3");
			Assert.Equal(3, Host.Ui(() => Game.CurrentProfile.Theme));
			Assert.Equal(UiStyle.Themes[3].Bg, Host.Ui(() => UiStyle.Bg));
			// The choice must reach profile.json at once, not at the next save.
			Assert.Contains("\"Theme\":3", File.ReadAllText(ProfileFile));
			Host.Click(panel, "optl4");
			// Language choice 4 in the list must give the German text.
			Assert.Equal("EINSTELLUNGEN", Host.Ui(() => Localizer.Translate("RÉGLAGES", "SETTINGS")));
			Host.Click(panel, "opts1");
			Host.Click(panel, "opti3");
			Assert.Equal(1, Host.Ui(() => Game.CurrentProfile.Sound));
			// Idle choice 3 must map to 60 seconds.
			Assert.Equal(60, Host.Ui(() => Game.CurrentProfile.IdleSec));

			// Theme 4 must follow the host skin: switching skins changes Bg to the host's
			// background colour.
			Host.Click(panel, "optt4");
			Color a = Host.Ui(() => UiStyle.Bg);
			Host.Ui(() => Host.Vegas.SwitchSkin());
			Color b = Host.Ui(() => UiStyle.Bg);
			Assert.NotEqual(a, b);
			Assert.Equal(Vegas.COM.GetAppSkinColor(AppSkinColorID.Background), b);
			Host.Paint(panel);
		} finally {
			Host.Ui(() => { Profile p = Game.CurrentProfile; p.Theme = 0; p.Lang = 0; p.Sound = 2; p.IdleSec = 5; });
		}
	}

	[Fact]
	public void Job13_UnlockToastsComeOneAtATime() {
		var panel = Host.Panel();
		Host.Call(panel, "Close");
		Host.Ui(() => {
			Profile p = Game.CurrentProfile;
			p.Unlocked.Remove("saver"); p.Unlocked.Remove("marker");
			// Both stats are set high enough for one Check to unlock both achievements at once,
			// queuing two toasts.
			p.Stats["saves"] = 100; p.Stats["markers"] = 50;
			Game.Check();
		});
		Func<string> shown = () => Host.Ui(() => { object t = Host.Get<object>(panel, "toast"); return t == null ? null : (string)t.GetType().GetField("Text").GetValue(t); });
		while (shown() != null && shown() != "Cartographer" && shown() != "Ctrl+S Reflex") Host.Click(panel, "toast");
		string first = shown();
		Assert.NotNull(first);
		// Dismissing the first must bring up the other one, not the same one again.
		Host.Click(panel, "toast");
		Assert.NotEqual(first, shown());
		Assert.Contains(shown(), new[] { "Cartographer", "Ctrl+S Reflex" });
	}

	[Fact]
	public void Job14_TranslationsComeFromTheCallOrTheTable() {
		Host.Ui(() => {
			Profile p = Game.CurrentProfile;
			try {
				// Language 1 must return the first argument as passed, while 8 and 3 must come
				// from the translation table.
				p.Lang = 1; Assert.Equal("RÉGLAGES", Localizer.Translate("RÉGLAGES", "SETTINGS"));
				p.Lang = 8; Assert.Equal("設定", Localizer.Translate("RÉGLAGES", "SETTINGS"));
				p.Lang = 3; Assert.Equal("EINSTELLUNGEN", Localizer.Translate("RÉGLAGES", "SETTINGS"));
			} finally { p.Lang = 0; }
		});
	}

	[Fact]
	public void Job15_LogWritesToTheDataFolder() {
		// The line must land in ranked.log under Game.Root, where LogText reads it.
		Log.Write("marker line 15");
		Assert.Contains("marker line 15", Host.LogText());
	}
}

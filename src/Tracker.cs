using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ScriptPortal.Vegas;

namespace TeldaRen {
// Sits inside Vegas and watches the work done there. Focus time is counted only while Vegas is in
// front and the user has given input recently, so walking away pauses the run. Edits count while
// the user is recently active; a finished render counts even while the user is away.
internal static class Tracker {
	public const int SessionGap = 5 * 60;
	public const double XpPerSecond = 0.1;		// one hour alone is 360 XP

	static Vegas vegas;
	static Timer tick, debounce;
	static System.Threading.SynchronizationContext ui;
	static int pid;
	static int ticks, gap;
	static bool haveSnap, pending, light;
	static Snap last;
	static long costMs;		// how long the last structure scan took
	static long sessionXp0;		// Game.CurrentProfile.Xp when the current session began

	public static bool Active;	// focused AND recently active: time is counting
	public static bool InSession;
	public static bool Focused;	// a window of this process is in front
	public static bool Playing;
	public static long SessionSec;
	public static long SessionXp { get { return InSession ? Math.Max(0, Game.CurrentProfile.Xp - sessionXp0) : 0; } }

	// Fires on the UI thread once a second
	public static event Action Ticked;

	public static string State {
		get {
			if (!InSession) return "IDLE";
			if (!Active) return Localizer.Translate("PAUSE", "PAUSED");
			if (SessionSec < SessionGap) return "STARTING";
			if (SessionSec < 30 * 60) return "FOCUSED";
			if (SessionSec < 60 * 60) return "IN THE ZONE";
			return "ON FIRE";
		}
	}

	public static void Start(Vegas v) {
		vegas = v; ui = System.Threading.SynchronizationContext.Current; pid = Process.GetCurrentProcess().Id;
		Game.Load();
		Game.Check();
		tick = new Timer { Interval = 1000 };
		tick.Tick += (s, a) => UiStyle.Safe(Tick);
		tick.Start();
		debounce = new Timer { Interval = 1500 };
		debounce.Tick += (s, a) => { debounce.Stop(); UiStyle.Safe(Diff); };

		EventHandler changed = (s, a) => Schedule();
		Hook("TrackEventCountChanged", changed);
		Hook("TrackEventDataChanged", changed);
		Hook("TrackCountChanged", changed);
		Hook("MarkersChanged", changed);
		Hook("ProjectOpened", (s, a) => { haveSnap = false; light = false; costMs = 0; Schedule(); });
		Hook("ProjectClosed", (s, a) => haveSnap = false);

		// A trim counts, within a rate limit
		Hook("TrackEventTimeChanged", (s, a) => UiStyle.Safe(() => {
			if (Recent() && Limit("trims", 1, 30) > 0) { Game.Count("trims", 1); Game.Bonus(XpPerSecond); }
		}));
		Hook("ProjectSaved", (s, a) => UiStyle.Safe(() => {
			if (Recent() && Limit("saves", 1, 4) > 0) { Game.Count("saves", 1); Game.Bonus(0.25); }
		}));

		Hook("PlaybackStarted", (s, a) => Playing = true);
		Hook("PlaybackStopped", (s, a) => { Playing = false; if (pending) Schedule(); });

		try { HookRender(v); } catch (Exception e) { Log.Write("no RenderFinished: " + e.Message); }

		ReadSkin();
		Hook("AppSkinChanged", (s, a) => { ReadSkin(); Game.Touch(); });
		Application.ApplicationExit += (s, a) => Stop();
		Log.Write("start v" + typeof(Tracker).Assembly.GetName().Version + " xp=" + Game.CurrentProfile.Xp);
	}

	public static void Stop() {
		// Start never got as far as creating the timer, so there is nothing to stop or save.
		if (tick == null) return;
		tick.Stop();
		Game.Save(true);
	}

	static void Hook(string name, EventHandler h) {
		try {
			var ev = typeof(Vegas).GetEvent(name);
			// Only events of the plain EventHandler type are hooked; anything else is logged and skipped
			if (ev == null || ev.EventHandlerType != typeof(EventHandler)) { Log.Write("no event " + name); return; }
			ev.AddEventHandler(vegas, h);
		} catch (Exception e) { Log.Write("hook " + name + " " + e.Message); }
	}

	// A finished render counts as work, even while the user is away. Kept in its own method so a
	// missing event fails inside Start's try.
	[MethodImpl(MethodImplOptions.NoInlining)]
	static void HookRender(Vegas v) {
		v.RenderFinished += (s, e) => UiStyle.Safe(() => {
			if (e.Status != RenderStatus.Complete) return;
			if (Limit("renders", 1, 2) == 0) return;
			Game.Count("renders", 1);
			Game.Bonus(15);
			Game.Check();
			Game.Touch();
		});
	}

	static void ReadSkin() {
		try { SkinCore(); }
		catch (Exception e) { Log.Write("no skin colors: " + e.GetType().Name); }
	}

	// Kept apart so a missing skin API fails inside ReadSkin's try
	[MethodImpl(MethodImplOptions.NoInlining)]
	static void SkinCore() {
		var com = Vegas.COM;
		UiStyle.SetAuto(id => com.GetAppSkinColor((AppSkinColorID)Enum.Parse(typeof(AppSkinColorID), id)));
	}

	// While Vegas is playing, no scan runs: it waits for PlaybackStopped.
	static void Schedule() {
		// Remembered so PlaybackStopped runs the skipped scan.
		if (Playing) { pending = true; return; }
		pending = false;
		debounce.Stop();
		// The more a scan costs on this project, the longer it waits before repeating
		debounce.Interval = (int)Math.Min(10000, 1500 + costMs * 100);
		debounce.Start();
	}

	// Work that must touch the UI, from the game or login threads
	public static void Post(Action a) {
		// On the UI thread's context when known, otherwise right here
		if (ui != null) ui.Post(_ => UiStyle.Safe(a), null);
		else UiStyle.Safe(a);
	}

	static readonly Dictionary<string, int[]> limits = new Dictionary<string, int[]>();
	public static double Multiplier = 1;

	static bool Recent() { return Active || (InSession && gap < 60); }

	// At most perMin of one kind per clock minute; returns how many of n are allowed
	static int Limit(string key, int n, int perMin) {
		// The clock minute since year one: DateTime ticks are 100 ns, so 600,000,000 of them make
		// one minute.
		int m = (int)(DateTime.UtcNow.Ticks / (600L * 1000 * 1000));
		int[] s;
		// A new minute, or a first use of this key, starts a fresh count of zero.
		if (!limits.TryGetValue(key, out s) || s[0] != m) limits[key] = s = new[] { m, 0 };
		// Never negative; with perMin 30 and 29 already used, a request for 5 returns 1.
		int k = Math.Max(0, Math.Min(n, perMin - s[1]));
		s[1] += k;
		return k;
	}

	static void Tick() {
		if (ui == null) ui = System.Threading.SynchronizationContext.Current;	// retry if Start ran off the UI thread
		var now = DateTime.Now;
		uint idle = IdleMs();
		Focused = Foreground();
		// The away timeout never exceeds a session's own gap, so "away" and "session over"
		// always agree.
		int limit = Math.Max(5, Math.Min(SessionGap, Game.CurrentProfile.IdleSec)) * 1000;
		// During playback the user may just be watching, so up to two minutes without input still
		// counts.
		Active = Focused && (idle < limit || (Playing && idle < 2 * 60 * 1000));

		if (Active) {
			if (!InSession) { InSession = true; SessionSec = 0; sessionXp0 = Game.CurrentProfile.Xp; }
			gap = 0;
			SessionSec++;
			// Counted once, when a session first reaches one minute, so brief touches are not
			// sessions.
			if (SessionSec == 60) Game.CurrentProfile.Sessions++;
			if (SessionSec > Game.CurrentProfile.LongestSession) Game.CurrentProfile.LongestSession = SessionSec;
			// The longest session this week, in minutes, updated each minute
			if (SessionSec % 60 == 0) Game.WeekMax("session", SessionSec / 60.0);
			// Past 30 minutes a second is worth 0.12 XP, past an hour 0.14.
			Multiplier = SessionSec < 30 * 60 ? 1.0 : SessionSec < 60 * 60 ? 1.2 : 1.4;
			Game.AddXp(XpPerSecond * Multiplier);
			Game.ActiveSecond(now);
		} else if (InSession) {
			// Pausing keeps the session; only SessionGap seconds away in a row (five minutes) end
			// it and reset the multiplier.
			if (++gap >= SessionGap) { InSession = false; SessionSec = 0; Multiplier = 1; }
		}

		ticks++;
		// Every 5 s achievements are checked, every 30 s the profile is saved, every 3 min an
		// online sync may run.
		if (ticks % 5 == 0) Game.Check();
		if (ticks % 30 == 0) Game.Save(false);
		if (ticks % (60 * 3) == 0) Online.MaybeSync();
		if (Ticked != null) Ticked();
	}

	// One probe per measure, each in its own method, so a failing API turns off only that measure.
	[MethodImpl(MethodImplOptions.NoInlining)] static int VideoFx(VideoEvent e) { return e.Effects.Count; }
	[MethodImpl(MethodImplOptions.NoInlining)] static int AudioFx(AudioEvent e) { return e.Effects.Count; }
	/// <summary>
	/// The first keyframe is the starting state, not an added one, so it is not counted.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)] static int Keys(VideoEvent e) { return Math.Max(0, e.VideoMotion.Keyframes.Count - 1); }
	[MethodImpl(MethodImplOptions.NoInlining)] static int TrackFx(VideoTrack t) { return t.Effects.Count; }
	[MethodImpl(MethodImplOptions.NoInlining)] static int Markers(Project p) { return p.Markers.Count + p.Regions.Count; }

	static bool noVideoFx, noAudioFx, noKeys, noTrackFx, noMarkers;

	static int Try(ref bool off, Func<int> f, string what) {
		if (off) return 0;
		try { return f(); }
		catch (Exception e) { off = true; Log.Write("disabled " + what + ": " + e.GetType().Name + " " + e.Message); return 0; }
	}

	static Snap Take(Project p, bool lite) {
		var s = new Snap();
		foreach (Track t in p.Tracks) {
			s.Tracks++;
			if (lite) { s.Events += t.Events.Count; continue; }	// structure only, no effect probing
			foreach (TrackEvent e in t.Events) {
				s.Events++;
				var ve = e as VideoEvent;
				if (ve != null) {
					s.Fx += Try(ref noVideoFx, () => VideoFx(ve), "video fx");
					s.Keys += Try(ref noKeys, () => Keys(ve), "keyframes");
				}
				else { var ae = e as AudioEvent; if (ae != null) s.Fx += Try(ref noAudioFx, () => AudioFx(ae), "audio fx"); }
			}
			var vt = t as VideoTrack;
			if (vt != null) s.Fx += Try(ref noTrackFx, () => TrackFx(vt), "track fx");
		}
		s.Markers = Try(ref noMarkers, () => Markers(p), "markers");
		return s;
	}

	// The scan runs on the UI thread and grows with the project's structure, so it is debounced
	// and never runs while Vegas is playing.
	static void Diff() {
		if (Playing) { pending = true; return; }
		var p = vegas.Project;
		if (p == null) return;
		var sw = Stopwatch.StartNew();
		bool was = light;
		var cur = Take(p, light);
		costMs = sw.ElapsedMilliseconds;
		// A big project costs too much to read in full every time: once tripped, light stays on
		// until another project is opened.
		if (!light && costMs > 40) { light = true; Log.Write("light scan (" + costMs + " ms)"); }
		// First measure of a project, or a mode flip: take it as the baseline without awarding.
		if (!haveSnap || was != light) {
			// The full scan that tripped light mode holds effect counts a light scan reports as
			// zero; keeping it as the baseline would make later deltas negative.
			if (light) cur = Take(p, true);	// recount in the mode it will really run under
			last = cur; haveSnap = true; return;
		}
		if (Recent()) {	// changes made while away are not rewarded
			// Each Award caps one change (here 20 edits) and a per-minute total (60), so one paste
			// of many events pays a bounded amount.
			Award("edits", cur.Events - last.Events, 20, 60, 0.5);
			Award("fx", cur.Fx - last.Fx, 10, 20, 1);
			Award("keys", cur.Keys - last.Keys, 10, 40, 0.25);
			Award("markers", cur.Markers - last.Markers, 5, 10, 0.25);
			Award("tracks", cur.Tracks - last.Tracks, 4, 6, 0.25);
		}
		last = cur;
	}

	static void Award(string stat, int delta, int maxOnce, int perMin, double xpEach) {
		if (delta <= 0) return;
		int n = Limit(stat, Math.Min(delta, maxOnce), perMin);
		if (n == 0) return;
		Game.Count(stat, n);
		Game.Bonus(n * xpEach);
	}

	// Idle time from the last user input, not from app focus

	[StructLayout(LayoutKind.Sequential)]
	struct LASTINPUTINFO { public uint cbSize, dwTime; }
	[DllImport("user32.dll")] static extern bool GetLastInputInfo(ref LASTINPUTINFO i);
	[DllImport("user32.dll")] static extern IntPtr GetForegroundWindow();
	[DllImport("user32.dll")] static extern uint GetWindowThreadProcessId(IntPtr h, out int pid);

	static uint IdleMs() {
		var i = new LASTINPUTINFO { cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO)) };
		// A failed query reads as zero idle, so the user counts as present.
		if (!GetLastInputInfo(ref i)) return 0;
		// Unsigned subtraction keeps the result right when TickCount wraps past its 32-bit range.
		return (uint)Environment.TickCount - i.dwTime;
	}

	static bool Foreground() {
		var h = GetForegroundWindow();
		if (h == IntPtr.Zero) return false;
		int p; GetWindowThreadProcessId(h, out p);
		return p == pid;	// any window of this process
	}

	struct Snap { public int Events, Fx, Keys, Markers, Tracks; }
}

}

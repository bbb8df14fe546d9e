using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ScriptPortal.Vegas;
using TeldaRen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test runs in one collection that starts the host once and stops the server at the end
[CollectionDefinition("host")]
public class HostCollection : ICollectionFixture<HostCollection.Fixture> {
	public class Fixture : IDisposable {
		public Fixture() { Host.Start(); }
		public void Dispose() { Host.StopServer(); }
	}
}

// The extension as the host runs it: a data folder of its own, the ranking server stand-in on
// 127.0.0.1 (RANKED_API), and a UI thread whose main window exists before the module starts.
static class Host {
	public static readonly string Config = Path.Combine(Path.GetTempPath(), "teldaren-tests-" + Guid.NewGuid().ToString("N"));
	public static readonly int Port = FreePort();
	public static readonly string Api = "http://127.0.0.1:" + Port + "/api/ranked";
	public static Vegas Vegas;
	public static CustomCommand Command;
	static Form main;
	static Process server;

	static bool started;

	// Once for the whole run: outside the type's initializer, which the UI thread would wait on
	public static void Start() {
		lock (Config) {
			if (started) return;
			started = true;
		}
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Config);
		Environment.SetEnvironmentVariable("RANKED_API", Api);
		if (!Directory.Exists("/dev/snd"))
			Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", "/usr/share/alsa/alsa.conf:" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "null.conf"));
		StartServer();
		var ready = new ManualResetEvent(false);
		var t = new Thread(() => {
			main = new Form();
			main.CreateControl();
			IntPtr h = main.Handle;
			Vegas = new Vegas();
			var module = new RankedModule();
			module.InitializeModule(Vegas);
			Command = module.GetCustomCommands().Cast<CustomCommand>().Single();
			ready.Set();
			Application.Run();
		});
		t.SetApartmentState(ApartmentState.STA);
		t.IsBackground = true;
		t.Start();
		ready.WaitOne();
	}

	// Each test starts in English, with the profile sheet already answered
	public static void Fresh() { Ui(() => { Game.CurrentProfile.Lang = 0; Game.CurrentProfile.Asked = true; }); }

	public static void Ui(Action a) { main.Invoke(a); }
	public static T Ui<T>(Func<T> f) { return (T)main.Invoke(f); }

	// Polls a condition on the UI thread until it holds or the time is up
	public static bool Until(Func<bool> cond, int ms = 20000) {
		var sw = Stopwatch.StartNew();
		while (sw.ElapsedMilliseconds < ms) { if (Ui(cond)) return true; Thread.Sleep(100); }
		return Ui(cond);
	}

	// Real mouse input on the X server, so the tracker sees the user present
	public static void Wiggle(int seconds) {
		for (int i = 0; i < seconds * 4; i++) {
			Process.Start("xdotool", "mousemove " + (1200 + i % 2) + " 880").WaitForExit();
			Thread.Sleep(250);
		}
	}

	public static void StartServer() {
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RankingServer.exe");
		server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port) { UseShellExecute = false, RedirectStandardOutput = true });
		server.StandardOutput.ReadLine();
	}
	public static void StopServer() { if (!server.HasExited) server.Kill(); server.WaitForExit(); }

	public static string Http(string method, string path, string body = null) {
		using (var wc = new WebClient()) {
			try { return body == null ? wc.DownloadString(Api + path) : wc.UploadString(Api + path, method, body); }
			catch (WebException e) {
				if (e.Response == null) return "";
				using (e.Response) return new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
			}
		}
	}

	static int FreePort() {
		var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
		return p;
	}

	public static string LogText() { string f = Path.Combine(Game.Root, "ranked.log"); return File.Exists(f) ? File.ReadAllText(f) : ""; }

	// ---- the panel, opened from the Tools command as the user does
	public static RankedPanel Panel() {
		return Ui(() => {
			if (!Vegas.FindDockView(RankedModule.DockName)) Command.Invoke();
			return Docks().Single().Controls.OfType<RankedPanel>().Single();
		});
	}
	public static RankedDock[] Docks() {
		return Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<RankedDock>()).ToArray();
	}

	static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o); }
	public static T Get<T>(object o, string name) { return Ui(() => (T)Field(o, name)); }
	public static void Call(object o, string name, params object[] args) {
		Ui(() => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args));
	}

	// Paints the panel as its window does; a paint error is logged by OnPaint, so the log is read
	public static Bitmap Paint(RankedPanel p) {
		return Ui(() => {
			int before = LogText().Length;
			var bmp = new Bitmap(p.Width, p.Height);
			using (var g = Graphics.FromImage(bmp))
				p.GetType().GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p, new object[] { new PaintEventArgs(g, p.ClientRectangle) });
			string log = LogText();
			Assert.DoesNotContain("paint ", log.Substring(Math.Min(before, log.Length)));
			return bmp;
		});
	}

	public static bool HasHit(RankedPanel p, string key) { return HitBounds(p, key) != RectangleF.Empty; }
	static RectangleF HitBounds(RankedPanel p, string key) {
		return Ui(() => {
			foreach (object h in (IEnumerable)Field(p, "hits"))
				if ((string)Field(h, "Key") == key) return (RectangleF)Field(h, "Bounds");
			return RectangleF.Empty;
		});
	}

	// Paints, then clicks the middle of the area drawn under that key
	public static void Click(RankedPanel p, string key) {
		Paint(p);
		RectangleF r = HitBounds(p, key);
		Assert.True(r != RectangleF.Empty, "nothing drawn as " + key);
		Ui(() => p.GetType().GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(p, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2), 0) }));
	}
}

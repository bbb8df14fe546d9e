// Stand-in of the VEGAS editor: its main window loads the extension assemblies named on the command
// line, puts their commands in a Tools menu, and offers a Project menu that changes the stand-in
// project and raises the events the editor would.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ScriptPortal.Vegas;

static class Program {
	[STAThread]
	static void Main(string[] args) {
		Application.EnableVisualStyles();
		var vegas = new Vegas();
		var main = new Form { Text = "VEGAS (stand-in host)", ClientSize = new Size(900, 560) };
		var status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
		var menu = new MenuStrip();
		main.Controls.Add(status);
		main.Controls.Add(menu);
		main.MainMenuStrip = menu;

		Action<string> did = s => status.Text = s + "\n\n" + Describe(vegas.Project);
		var project = new ToolStripMenuItem("&Project");
		Action<string, Keys, Action> item = (text, keys, act) =>
			project.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, a) => { act(); did(text); }) { ShortcutKeys = keys });
		item("Add video clip", Keys.Control | Keys.D1, () => { Track(vegas, true).Events.Add(new VideoEvent()); vegas.Raise("TrackEventCountChanged"); });
		item("Add audio clip", Keys.Control | Keys.D2, () => { Track(vegas, false).Events.Add(new AudioEvent()); vegas.Raise("TrackEventCountChanged"); });
		item("Add effect to last clip", Keys.Control | Keys.D3, () => { var e = Last<TrackEvent>(vegas); if (e != null) { e.Effects.Add("fx"); vegas.Raise("TrackEventDataChanged"); } });
		item("Add effect to video track", Keys.Control | Keys.D4, () => { ((VideoTrack)Track(vegas, true)).Effects.Add("fx"); vegas.Raise("TrackEventDataChanged"); });
		item("Add Pan/Crop keyframe", Keys.Control | Keys.D5, () => { var e = Last<VideoEvent>(vegas); if (e != null) { e.VideoMotion.Keyframes.Add(e.VideoMotion.Keyframes.Count); vegas.Raise("TrackEventDataChanged"); } });
		item("Add marker", Keys.Control | Keys.D6, () => { vegas.Project.Markers.Add(0); vegas.Raise("MarkersChanged"); });
		item("Add region", Keys.Control | Keys.D7, () => { vegas.Project.Regions.Add(0); vegas.Raise("MarkersChanged"); });
		item("Add track", Keys.Control | Keys.D8, () => { vegas.Project.Tracks.Add(new VideoTrack()); vegas.Raise("TrackCountChanged"); });
		item("Move clip", Keys.Control | Keys.D9, () => { var e = Last<TrackEvent>(vegas); if (e != null) { e.Start += 10; vegas.Raise("TrackEventTimeChanged"); } });
		item("Save", Keys.Control | Keys.S, () => vegas.Raise("ProjectSaved"));
		item("Render", Keys.Control | Keys.R, () => vegas.RaiseRenderFinished(RenderStatus.Complete));
		item("Render (cancelled)", Keys.Control | Keys.Shift | Keys.R, () => vegas.RaiseRenderFinished(RenderStatus.Canceled));
		item("Play", Keys.Control | Keys.P, () => vegas.Raise("PlaybackStarted"));
		item("Stop", Keys.Control | Keys.Shift | Keys.P, () => vegas.Raise("PlaybackStopped"));
		item("New project", Keys.Control | Keys.N, () => { vegas.Raise("ProjectClosed"); vegas.Project = new Project(); vegas.Raise("ProjectOpened"); });
		item("Switch skin", Keys.Control | Keys.K, () => vegas.SwitchSkin());
		menu.Items.Add(project);

		// The main window exists before the extensions start, as in the editor
		var tools = new ToolStripMenuItem("&Tools");
		menu.Items.Add(tools);
		foreach (string path in args)
			foreach (Type t in Assembly.LoadFrom(Path.GetFullPath(path)).GetExportedTypes()) {
				if (t.IsAbstract || !typeof(ICustomCommandModule).IsAssignableFrom(t)) continue;
				var module = (ICustomCommandModule)Activator.CreateInstance(t);
				module.InitializeModule(vegas);
				foreach (CustomCommand c in module.GetCustomCommands()) {
					CustomCommand cmd = c;
					var mi = new ToolStripMenuItem(cmd.DisplayName, cmd.IconFile != null ? Image.FromFile(cmd.IconFile) : null, (s, a) => cmd.Invoke());
					tools.DropDownItems.Add(mi);
					tools.DropDownOpening += (s, a) => { cmd.RaiseMenuPopup(); mi.Checked = cmd.Checked; };
				}
			}
		main.FormClosed += (s, a) => { vegas.AppWindowClosed(); Application.Exit(); };
		did("Ready");
		Application.Run(main);
	}

	static Track Track(Vegas v, bool video) {
		foreach (Track t in v.Project.Tracks) if (video ? t is VideoTrack : t is AudioTrack) return t;
		Track n = video ? (Track)new VideoTrack() : new AudioTrack();
		v.Project.Tracks.Add(n);
		return n;
	}

	static T Last<T>(Vegas v) where T : TrackEvent {
		T last = null;
		foreach (Track t in v.Project.Tracks) foreach (TrackEvent e in t.Events) if (e is T) last = (T)e;
		return last;
	}

	static string Describe(Project p) {
		int events = 0;
		foreach (Track t in p.Tracks) events += t.Events.Count;
		return p.Tracks.Count + " tracks, " + events + " clips, " + (p.Markers.Count + p.Regions.Count) + " markers/regions";
	}
}

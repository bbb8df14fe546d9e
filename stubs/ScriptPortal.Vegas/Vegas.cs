// Stand-in of the VEGAS scripting API (ScriptPortal.Vegas), written from what the extension calls.
// It is not the editor: it holds a small project, opens docks in floating windows and raises the
// events the editor would; the stand-in host (stubs/VegasHost) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ScriptPortal.Vegas {
public interface ICustomCommandModule {
	void InitializeModule(Vegas vegas);
	ICollection GetCustomCommands();
}

public enum CommandCategory { Tools }

public class CustomCommand {
	public CustomCommand(CommandCategory category, string name) { Category = category; Name = name; }
	public CommandCategory Category { get; private set; }
	public string Name { get; private set; }
	public string DisplayName { get; set; }
	public string IconFile { get; set; }
	public bool Checked { get; set; }
	public event EventHandler Invoked, MenuPopup;
	// Called by the host when the menu opens and when the command is clicked
	public void RaiseMenuPopup() { if (MenuPopup != null) MenuPopup(this, EventArgs.Empty); }
	public void Invoke() { if (Invoked != null) Invoked(this, EventArgs.Empty); }
}

public enum DockWindowStyle { Docked, Floating }

public class DockableControl : UserControl {
	public DockableControl(string name) { Name = name; }
	public string DisplayName { get; set; }
	public CustomCommand AutoLoadCommand { get; set; }
	public bool PersistDockWindowState { get; set; }
	public virtual DockWindowStyle DefaultDockWindowStyle { get { return DockWindowStyle.Docked; } }
	public virtual Size DefaultFloatingSize { get { return new Size(300, 400); } }
	protected virtual void OnAppWindowClosed(EventArgs e) { }
	internal void AppWindowClosed() { OnAppWindowClosed(EventArgs.Empty); }
}

public enum RenderStatus { Complete, Canceled, Failed }
public class RenderStatusEventArgs : EventArgs {
	public RenderStatusEventArgs(RenderStatus status) { Status = status; }
	public RenderStatus Status { get; private set; }
}
public delegate void RenderStatusEventHandler(object sender, RenderStatusEventArgs e);

public class Effects : List<string> { }
public class Keyframes : List<long> { }
public class VideoMotion { public readonly Keyframes Keyframes = new Keyframes { 0 }; }

public abstract class TrackEvent { public long Start; public readonly Effects Effects = new Effects(); }
public class VideoEvent : TrackEvent { public readonly VideoMotion VideoMotion = new VideoMotion(); }
public class AudioEvent : TrackEvent { }

public abstract class Track { public readonly List<TrackEvent> Events = new List<TrackEvent>(); }
public class VideoTrack : Track { public readonly Effects Effects = new Effects(); }
public class AudioTrack : Track { }

public class Project {
	public readonly List<Track> Tracks = new List<Track>();
	public readonly List<long> Markers = new List<long>(), Regions = new List<long>();
}

public enum AppSkinColorID { Background, Panel, PanelLight, Sunken, Hover, Border, Line, Text, TextDim, TextFaint, Accent }

// The host's skin colours; two skins, Dark and Light, to switch between
public class VegasCOM {
	static readonly int[] dark = { 0x1E1E1E, 0x2A2A2A, 0x333333, 0x181818, 0x3A3A3A, 0x3C3C3C, 0x4A4A4A, 0xE8E8E8, 0xA0A0A0, 0x6A6A6A, 0x3399FF };
	static readonly int[] light = { 0xE6E6E6, 0xF4F4F4, 0xFFFFFF, 0xD6D6D6, 0xDADADA, 0xC4C4C4, 0xB0B0B0, 0x1E1E1E, 0x5A5A5A, 0x909090, 0x0066CC };
	public bool Light;
	public Color GetAppSkinColor(AppSkinColorID id) { return Color.FromArgb(0xFF, Color.FromArgb((Light ? light : dark)[(int)id])); }
}

public class Vegas {
	public static readonly VegasCOM COM = new VegasCOM();
	readonly Dictionary<string, Form> docks = new Dictionary<string, Form>();

	public Vegas() { Project = new Project(); }
	public Project Project { get; set; }

	public event EventHandler TrackEventCountChanged, TrackEventDataChanged, TrackCountChanged, MarkersChanged,
		ProjectOpened, ProjectClosed, TrackEventTimeChanged, ProjectSaved, PlaybackStarted, PlaybackStopped, AppSkinChanged;
	public event RenderStatusEventHandler RenderFinished;

	// Raises one of the plain events above by name, as the editor does when the project changes
	public void Raise(string name) {
		var h = typeof(Vegas).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this) as EventHandler;
		if (h != null) h(this, EventArgs.Empty);
	}
	public void RaiseRenderFinished(RenderStatus status) { if (RenderFinished != null) RenderFinished(this, new RenderStatusEventArgs(status)); }

	public void SwitchSkin() { COM.Light = !COM.Light; Raise("AppSkinChanged"); }

	// A dock is shown in its own floating window, titled with its display name
	public void LoadDockView(DockableControl dock) {
		var f = new Form { Text = dock.DisplayName, ClientSize = dock.DefaultFloatingSize, ShowInTaskbar = false };
		dock.Dock = DockStyle.Fill;
		f.Controls.Add(dock);
		docks[dock.Name] = f;
		f.FormClosed += (s, a) => docks.Remove(dock.Name);
		f.Show();
	}
	public bool FindDockView(string name) { return docks.ContainsKey(name); }
	public bool ActivateDockView(string name) {
		Form f;
		if (!docks.TryGetValue(name, out f)) return false;
		f.Activate();
		return true;
	}

	// The host's main window closed: each open dock is told
	public void AppWindowClosed() {
		foreach (var f in new List<Form>(docks.Values))
			foreach (Control c in f.Controls) { var d = c as DockableControl; if (d != null) d.AppWindowClosed(); }
	}
}
}

/*
 * Registers one Tools command with Vegas that focuses the plugin's dock window, or loads a new
 * floating one that hosts the panel. InitializeModule starts the tracker. GetCustomCommands sets
 * the command's icon and handlers. The dock stops the tracker when its window closes.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ScriptPortal.Vegas;

namespace TeldaRen {
public class RankedModule : ICustomCommandModule {
	internal const string DockName = "TeldaRen";
	readonly CustomCommand view = new CustomCommand(CommandCategory.Tools, DockName + "View");
	Vegas vegas;

	public void InitializeModule(Vegas v) {
		vegas = v;
		// A failed start is only logged, so the menu command is still offered.
		try { Tracker.Start(v); } catch (Exception e) { Log.Write("start " + e); }
	}

	public ICollection GetCustomCommands() {
		view.DisplayName = "TeldaRen";
		try {
			// The icon beside the assembly; otherwise one drawn once into the data folder
			string src = Path.Combine(Path.GetDirectoryName(typeof(RankedModule).Assembly.Location), "TeldaRen.png");
			if (!File.Exists(src)) {
				src = Path.Combine(Game.Root, "icon16.png");
				if (!File.Exists(src)) {
					Directory.CreateDirectory(Game.Root);
					using (var bmp = Art.AppIcon(16)) bmp.Save(src, ImageFormat.Png);
				}
			}
			if (File.Exists(src)) view.IconFile = src;
		} catch { /* no icon is not fatal */ }
		// When ActivateDockView returns false, a fresh dock is loaded; errors are logged and shown
		// in a message box.
		view.Invoked += (sender, args) => { try { if (!vegas.ActivateDockView(DockName)) Open(); } catch (Exception e) { Log.Write("open dock " + e); MessageBox.Show(e.Message, "TeldaRen"); } };
		// The menu check mark follows whether the dock is currently open.
		view.MenuPopup += (sender, args) => { view.Checked = vegas.FindDockView(DockName); };
		return new CustomCommand[] { view };
	}

	void Open() {
		var dock = new RankedDock();
		dock.AutoLoadCommand = view;
		dock.PersistDockWindowState = true;
		vegas.LoadDockView(dock);
	}
}

public class RankedDock : DockableControl {
	readonly RankedPanel panel;		// our whole screen; this is the window that hosts it

	public RankedDock() : base(RankedModule.DockName) {
		this.DisplayName = "TeldaRen";
		this.BackColor = UiStyle.Bg;
		panel = new RankedPanel(); panel.Dock = DockStyle.Fill;
		this.Controls.Add(panel);
	}

	protected override void OnAppWindowClosed(EventArgs e) {
		// The dock closed: stop the clock and save
		try { Tracker.Stop(); } catch { }
		try { base.OnAppWindowClosed(e); } catch { }
	}

	/// <summary>
	/// A new dock opens floating at 380 by 760 pixels.
	/// </summary>
	public override DockWindowStyle DefaultDockWindowStyle { get { return DockWindowStyle.Floating; } }
	public override Size DefaultFloatingSize { get { return new Size(380, 760); } }
}

}

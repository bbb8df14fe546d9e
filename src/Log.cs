using System;
using System.IO;

namespace TeldaRen {
// A small rolling log file in the data folder
internal static class Log {
	public static void Write(string s) {
		try {
			string file = Path.Combine(Game.Root, "ranked.log");
			Directory.CreateDirectory(Game.Root);
			// Past about 200 KB the file is deleted and restarted, not trimmed, so older lines are
			// lost at once.
			if (File.Exists(file) && new FileInfo(file).Length > 200000) File.Delete(file);
			// Keep a line whole when several callers write at once
			lock (typeof(Log)) File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff  ") + s + "\r\n");
		} catch { /* logging must never break the plugin */ }
	}
}
}

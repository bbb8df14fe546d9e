using System;
using System.IO;
using System.Media;

namespace TeldaRen {
// Short tones made in memory as WAV data, one per cue, at the chosen volume
internal static class SoundEffects {
	public enum SoundCue { Unlock, Error, Open, Close, Tab, Click, Toggle }

	const int Rate = 22050;
	// Peak amplitude for Profile.Sound: 0 off, 1 low, 2 normal, 3 high
	static readonly double[] Volume = { 0, .08, .25, .6 };

	// Each cue is a run of notes: frequency in Hz, length in ms
	static int[] Notes(SoundCue c) {
		switch (c) {
			case SoundCue.Unlock: return new[] { 660, 90, 880, 90, 1320, 180 };
			case SoundCue.Error: return new[] { 220, 120, 180, 160 };
			case SoundCue.Open: return new[] { 520, 50, 780, 70 };
			case SoundCue.Close: return new[] { 780, 50, 520, 70 };
			case SoundCue.Tab: return new[] { 1000, 35 };
			case SoundCue.Toggle: return new[] { 700, 30, 1050, 30 };
			default: return new[] { 1400, 20 };
		}
	}

	public static void Play(SoundCue cue) { Play(cue, Game.CurrentProfile.Sound); }

	public static void Play(SoundCue cue, int level) {
		if (level <= 0) return;
		try {
			var player = new SoundPlayer(new MemoryStream(Wav(cue, level)));
			player.Play();
		} catch (Exception e) { Log.Write("sound " + e.Message); }
	}

	static byte[] Wav(SoundCue cue, int level) {
		int[] n = Notes(cue);
		double amp = Volume[Math.Min(3, level)] * short.MaxValue;
		int total = 0;
		for (int i = 1; i < n.Length; i += 2) total += Rate * n[i] / 1000;
		var ms = new MemoryStream();
		var w = new BinaryWriter(ms);
		w.Write(0x46464952); w.Write(36 + total * 2); w.Write(0x45564157);	// "RIFF" size "WAVE"
		w.Write(0x20746D66); w.Write(16); w.Write((short)1); w.Write((short)1);	// "fmt " PCM mono
		w.Write(Rate); w.Write(Rate * 2); w.Write((short)2); w.Write((short)16);
		w.Write(0x61746164); w.Write(total * 2);	// "data"
		for (int i = 0; i < n.Length; i += 2) {
			int len = Rate * n[i + 1] / 1000;
			for (int k = 0; k < len; k++) {
				// A short fade at both ends of each note keeps it from clicking
				double env = Math.Min(1, Math.Min(k, len - k) / (Rate * .005));
				w.Write((short)(amp * env * Math.Sin(2 * Math.PI * n[i] * k / Rate)));
			}
		}
		w.Flush();
		return ms.ToArray();
	}
}
}

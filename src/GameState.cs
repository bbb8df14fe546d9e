using System;
using System.Drawing;

namespace TeldaRen {
// The named levels and the achievements are what make this a game instead of a number getting bigger
// The whole ladder is visible from the start: knowing what comes next is half the pull
internal class Rank {
	public int Index;
	public string Name;
	public long Xp;
	public Color Color;
}

internal static class Ranks {
	static Rank R(int i, string n, long xp, int rgb) {
		// Forces full alpha, since the hex values carry no alpha byte and would read as
		// transparent.
		return new Rank { Index = i, Name = n, Xp = xp, Color = Color.FromArgb(0xFF, Color.FromArgb(rgb)) };
	}

	// Thresholds stretched out, so the early ranks take days rather than evenings
	public static readonly Rank[] All = {
		R(0, "IRON",       0,       0x9AA0A8),
		R(1, "BRONZE",     2500,    0xD0884F),
		R(2, "SILVER",     10000,   0xD6DEE8),
		R(3, "GOLD",       35000,   0xF5C542),
		R(4, "PLATINUM",   100000,  0x4FD8C9),
		R(5, "DIAMOND",    250000,  0x7CC8FF),
		R(6, "ASCENDANT",  500000,  0xB98CFF),
		R(7, "IMMORTAL",   750000,  0xC24BFF),
		R(8, "RADIANT",    1000000, 0xFFE07A),
	};

	public static Rank Of(long xp) {
		Rank r = All[0];
		// Ranks are in rising XP order, so the last threshold met wins; an XP below zero still
		// gets IRON.
		foreach (var k in All) if (xp >= k.Xp) r = k;
		return r;
	}

	/// <summary>
	/// Null past the top rank, RADIANT.
	/// </summary>
	public static Rank Next(Rank r) { return r.Index + 1 < All.Length ? All[r.Index + 1] : null; }
}

// Levels within a rank: long and linear, so there is always something just ahead
internal static class Levels {
	/// <summary>
	/// Level 1 needs 1000 XP, level 2 1200, level 3 1400, each 200 more than the one before.
	/// </summary>
	public static long Step(int level) { return 1000 + 200 * (level - 1); }

	public static int Of(long xp, out long into, out long need) {
		int level = 1;
		// 2500 XP pays 1000 and 1200, leaving level 3 with 300 into a step of 1400.
		while (xp >= Step(level)) { xp -= Step(level); level++; }
		into = xp; need = Step(level);
		return level;
	}

	public static int Of(long xp) { 
		long into, need;
		return Of(xp, out into, out need);
	}
}

internal class Ach {
	public string Id, En, Fr, DescEn, DescFr;
	public char Glyph;
	public Func<Profile, double> Value;	// the player's number for this measure
	public double Goal;
	public int Reward;			// up-front XP
	public string Name { get { return Localizer.Translate(Fr, En); } }
	public string Desc { get { return Localizer.Translate(DescFr, DescEn); } }
}

internal class Weekly {
	public string Id, Stat, En, Fr, DescEn, DescFr;
	public double Goal;
	public int Diff;		// 1 easy, 2 normal, 3 hard
	public int Reward;
	public bool Max;		// "longest single session": the goal is a length, not a count
	public string Name { get { return Localizer.Translate(Fr, En); } }
	public string Desc { get { return Localizer.Translate(DescFr, DescEn); } }
}
}

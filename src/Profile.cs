using System.Collections.Generic;

namespace TeldaRen {
public class Profile {
	public string Id = "", Token = "";		// account
	public string Name = "", Day = "";
	public int Hue = -1;				// name color, -1 = none
	public bool Asked;		// the optional profile card has been offered once
	public bool Online = true;
	public string Avatar = "";
	public int AvatarOp = 0;
	/// <summary>
	/// Lang -1 means no language chosen. Sound and IdleSec defaults feed the tracker; IdleSec is in
	/// seconds and clamped to 5..300 where used.
	/// </summary>
	public int Lang = -1, Sound = 2, IdleSec = 5;
	public int Theme;
	public Dictionary<string, double> Stats = new Dictionary<string, double>();
	public long Xp, ActiveSec;
	public long LongestSession;			// seconds
	public long OwlSec;
	public long EarlySec;
	public int Sessions;
	public List<string> ActiveDays = new List<string>();

	// Achievements already earned (id -> unix time)
	public Dictionary<string, long> Unlocked = new Dictionary<string, long>();

	// The play streak: which day it last counted for
	public int Streak, BestStreak;
	public string LastStreakDay = "";
	public int WeeksCleared;

	// This week's goals
	public string Week = "";
	/// <summary>
	/// Per-stat totals for the week named in Week; the "session" entry holds the longest session in
	/// minutes, not a sum.
	/// </summary>
	public Dictionary<string, double> WeekStats = new Dictionary<string, double>();
	public List<string> WeekCleared = new List<string>();

	public string BonusHour = "";
	public double BonusXp;
	/// <summary>
	/// Seconds active today, next to Day.
	/// </summary>
	public long DaySec;			// today's active time
	public long CreatedAt;			// unix seconds
}}

/*
 * Fetches and publishes the online leaderboard without blocking the caller. Refresh copies the
 * profile data it needs, then on the thread pool optionally POSTs the profile, then any pending
 * avatar change, then GETs up to 50 rows plus the player's own row. Results are applied through
 * Tracker.Post, which clears Busy, updates avatar state, replaces Board and Me, and raises
 * Updated. Busy allows one request cycle at a time. A sync asked for meanwhile sets again, so one
 * more sync runs afterwards. MaybeSync throttles automatic syncs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace TeldaRen {
  // Classement mondial en ligne. Jamais bloquant : si ça
  // rame ou coupe, l'onglet en ligne affiche "indisponible" et basta.
  static class Online {
    /// <summary>
    /// The RANKED_API environment variable overrides the default endpoint.
    /// </summary>
    public static readonly string Api = Environment.GetEnvironmentVariable("RANKED_API") ?? "https://ranking.example/api/ranked";

    /// <summary>
    /// One leaderboard entry; ToRow fills missing keys with 0 or "".
    /// </summary>
    public class Row {
      public string Name = "", Avatar = "";
      public int Hue, Rank, Sessions, Streak, Best, Achievements;
      public long Xp, Seconds, Updated;
      public bool You;
    }

    /// <summary>
    /// Replaced as a whole only after a successful GET; a failed refresh keeps the previous board.
    /// </summary>
    public static List<Row> Board = new List<Row>();
    public static Row Me;
    public static DateTime LastOk = DateTime.MinValue;
    public static bool Busy, Loaded, Failed;
    static DateTime lastSync = DateTime.MinValue;
    /// <summary>
    /// -1 before any successful sync.
    /// </summary>
    static long lastSyncXp = -1;

    public static event Action Updated;

    /// <summary>
    /// Requires the profile's online opt-in and a name of at least 2 characters.
    /// </summary>
    public static bool CanSync { get { return Game.CurrentProfile.Online && Game.CurrentProfile.Name.Length >= 2; } }

    // Pousse le profil si quelque chose a changé (toutes les 170 s MAX).
    public static void MaybeSync() {
      if (!CanSync || Busy) return;
      // && binds tighter than ||, so this returns when Xp is unchanged with no avatar change
      // pending, or when under 170 s have passed since the last successful sync. Example: new Xp
      // 65 s after a sync still waits until 170 s.
      if (Game.CurrentProfile.Xp == lastSyncXp && Game.CurrentProfile.AvatarOp == 0 || (DateTime.UtcNow - lastSync).TotalSeconds < 170) return;
      Refresh(true);
    }

    public static string AvatarError = "";

    static bool again;
    public static void Refresh(bool sync) {
      // A plain refresh asked for while busy is dropped; a sync request is remembered and run once
      // after the current cycle.
      if (Busy) { again |= sync; return; }
      Busy = true;
      // Payload, xp, the me parameter, photo and op are captured here, before the work item, and
      // the worker uses only these copies.
      string payload = sync && CanSync ? Payload() : null;
      long xp = Game.CurrentProfile.Xp;
      string mine = CanSync ? "&me=" + Game.CurrentProfile.Id : "";
      string photo = payload != null ? AvatarPayload() : null;
      int op = Game.CurrentProfile.AvatarOp;
      // Listeners are told at once, so they can show the Busy state.
      if (Updated != null) UiStyle.Safe(Updated);
      ThreadPool.QueueUserWorkItem(delegate {
        bool ok = true; List<Row> board = null; Row me = null;
        string newAvatar = null, avatarErr = null;
        try {
          if (payload != null) {
            int c; string j;
            // ok is false only when no HTTP response came back at all.
            ok = Call("POST", Api, payload, out c, out j);
            // The captured xp is stored, not the current one, so Xp gained during the request
            // still triggers the next sync.
            if (ok && c == 200) { lastSyncXp = xp; lastSync = DateTime.UtcNow; }
            else if (ok) Log.Write("sync " + c + " " + j);
            // La photo attend que le profil soit là : elle est liée à l'élu. Et on
            // n'insiste pas sur 429 : réessai au prochain cycle.
            if (ok && c == 200 && photo != null && Call("POST", Api + "/avatar", photo, out int ac, out string aj)) {
              // The photo is sent only after the profile POST returned 200. On 429 neither value
              // is set, so AvatarOp stays pending for the next cycle.
              if (ac == 200) newAvatar = Text(aj, "avatar");
              else if (ac != 429) { avatarErr = Text(aj, "error"); Log.Write("avatar " + ac + " " + aj); }
            }
          }
          int code; string json;
          // Without CanSync, mine is empty and only the top 50 is requested.
          if (Call("GET", Api + "?limit=50" + mine, null, out code, out json) && code == 200)
            Parse(json, out board, out me);
          else ok = false;
        } catch (Exception e) { ok = false; Log.Write("online " + e.Message); }
        Tracker.Post(delegate {
          Busy = false;
          if (newAvatar != null || avatarErr != null) {
            // op was captured before the request; if the player has chosen another photo since,
            // AvatarOp differs and stays pending.
            if (Game.CurrentProfile.AvatarOp == op) Game.CurrentProfile.AvatarOp = 0; // pas écrasé par un choix plus récent
            if (newAvatar != null) Game.CurrentProfile.Avatar = newAvatar;
            // The server errors too_big and bad_image share one message, banned has its own, and
            // any other error gets a generic one.
            AvatarError = avatarErr == null ? "" : avatarErr == "too_big" || avatarErr == "bad_image" ? Localizer.Translate("Image refusée par le serveur.", "Image rejected by the server.") : avatarErr == "banned" ? Localizer.Translate("Compte suspendu.", "Account suspended.") : Localizer.Translate("Envoi de la photo impossible.", "Couldn't upload the photo.");
            Game.Save(true);
          }
          if (board != null) { Board = board; Me = me; Loaded = true; Failed = false; LastOk = DateTime.Now; }
          else Failed = !ok || board == null;
          if (Updated != null) Updated();
          // Runs after Busy is cleared, so this nested Refresh is not swallowed again.
          if (again) { again = false; Refresh(true); }
        });
      });
    }

    /// <summary>
    /// The token travels with every sync; the achievements value is the count of unlocked items.
    /// </summary>
    static string Payload() {
      Profile p = Game.CurrentProfile;
      var d = new Dictionary<string, object> {
        { "id", p.Id }, { "token", p.Token }, { "name", p.Name }, { "hue", p.Hue },
        { "xp", p.Xp }, { "seconds", p.ActiveSec }, { "sessions", p.Sessions },
        { "streak", Game.CurrentStreak }, { "best", p.BestStreak },
        { "achievements", p.Unlocked.Count }
      };
      return new JavaScriptSerializer().Serialize(d);
    }
    public static void Notify() { if (Updated != null) Updated(); }

    // Prépare le changement d'avatar à envoyer (null s'il n'y a rien à faire).
    static string AvatarPayload() {
      Profile p = Game.CurrentProfile;
      if (p.AvatarOp == 0) return null;
      var d = new Dictionary<string, object> { { "id", p.Id }, { "token", p.Token } };
      // AvatarOp 2 sends a remove flag; 1 sends me.jpg as base64.
      if (p.AvatarOp == 2) d["remove"] = true;
      else {
        try { d["image"] = Convert.ToBase64String(File.ReadAllBytes(Avatars.MinePath)); }
        catch { p.AvatarOp = 0; return null; } // fichier disparu : rien à envoyer
      }
      return new JavaScriptSerializer().Serialize(d);
    }
    static string Text(string json, string key) {
      // Returns "" for invalid JSON, a non-object root, or a missing or null key.
      try { var o = new JavaScriptSerializer().DeserializeObject(json) as Dictionary<string, object>; object v;
        return o != null && o.TryGetValue(key, out v) && v != null ? v.ToString() : ""; }
      catch { return ""; }
    }

    static void Parse(string json, out List<Row> board, out Row me) {
      board = new List<Row>(); me = null;
      var root = new JavaScriptSerializer().DeserializeObject(json) as Dictionary<string, object>;
      if (root == null) return;
      object o;
      // Rank is set by position from 1 and overrides the rank read by ToRow; entries that are not
      // objects are skipped and take no rank.
      if (root.TryGetValue("players", out o) && o is System.Collections.IEnumerable) {
        int i = 0;
        foreach (object e in (System.Collections.IEnumerable)o) {
          Row r = ToRow(e as Dictionary<string, object>);
          if (r != null) { r.Rank = ++i; board.Add(r); }
        }
      }
      // Me keeps the rank sent by the server.
      if (root.TryGetValue("me", out o)) { me = ToRow(o as Dictionary<string, object>); if (me != null) me.You = true; }
    }
    static Row ToRow(Dictionary<string, object> d) {
      if (d == null) return null;
      return new Row {
        Name = S(d, "name"), Avatar = S(d, "avatar"), Hue = (int)N(d, "hue"),
        Xp = N(d, "xp"), Seconds = N(d, "seconds"), Updated = N(d, "updated"),
        Sessions = (int)N(d, "sessions"), Streak = (int)N(d, "streak"), Best = (int)N(d, "best"), Achievements = (int)N(d, "achievements"),
        Rank = (int)N(d, "rank"), You = d.ContainsKey("you")
      };
    }
    static string S(Dictionary<string, object> d, string k) { object v; return d.TryGetValue(k, out v) && v != null ? v.ToString() : ""; }
    static long N(Dictionary<string, object> d, string k) {
      object v; if (!d.TryGetValue(k, out v) || v == null) return 0;
      // Numeric values and numeric strings convert; anything else gives 0.
      try { return Convert.ToInt64(v); } catch { return 0; }
    }

    // Une seule requête : code HTTP + corps JSON pour les 200, 400, 429, 500.
    static bool Call(string method, string url, string body, out int code, out string json) {
      code = 0; json = "";
      try {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        var req = (HttpWebRequest)WebRequest.Create(url);
        req.Method = method; req.Timeout = 12000; req.UserAgent = "TeldaRen";
        if (body != null) {
          byte[] b = Encoding.UTF8.GetBytes(body);
          req.ContentType = "application/json";
          using (Stream s = req.GetRequestStream()) s.Write(b, 0, b.Length);
        }
        using (var res = (HttpWebResponse)req.GetResponse())
        using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8)) {
          code = (int)res.StatusCode; json = sr.ReadToEnd(); return true;
        }
      } catch (WebException we) {
        // Un 500 lève ProtocolError mais le corps reste lisible via .Response.
        var res = we.Response as HttpWebResponse;
        // No response object means the failure happened before any HTTP status arrived.
        if (res == null) return false;
        code = (int)res.StatusCode;
        try { using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8)) json = sr.ReadToEnd(); }
        catch {}
        return true; // corps dispo pour les codes 4xx/5xx
      }
      catch { return false; }
    }
  }
}

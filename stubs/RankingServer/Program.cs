// Stand-in of the game's ranking server: an in-memory leaderboard on 127.0.0.1, with the endpoints
// and fields the extension sends and reads. Usage: RankingServer PORT [PATH] (PATH defaults to /api/ranked).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

static class Program {
	const int MaxImage = 200000;
	static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
	static readonly Dictionary<string, Dictionary<string, object>> players = new Dictionary<string, Dictionary<string, object>>();
	static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
	static readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();

	static void Main(string[] args) {
		string path = args.Length > 1 ? args[1].TrimEnd('/') : "/api/ranked";
		var http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
		http.Start();
		Console.WriteLine("ranking server on http://127.0.0.1:" + args[0] + path);
		while (true) {
			var ctx = http.GetContext();
			try { Handle(ctx, path); }
			catch (Exception e) { Console.WriteLine(e); Send(ctx, 500, new { error = "server" }); }
		}
	}

	static void Handle(HttpListenerContext ctx, string path) {
		var req = ctx.Request;
		string at = req.Url.AbsolutePath.TrimEnd('/');
		if (req.HttpMethod == "GET" && at == path + "/avatar") {
			byte[] img;
			if (!images.TryGetValue(req.QueryString["f"] ?? "", out img)) { Send(ctx, 404, new { error = "not_found" }); return; }
			ctx.Response.ContentType = "image/jpeg";
			ctx.Response.OutputStream.Write(img, 0, img.Length);
			ctx.Response.Close();
			return;
		}
		if (req.HttpMethod == "GET" && at == path) { Send(ctx, 200, Board(req.QueryString["limit"], req.QueryString["me"])); return; }
		if (req.HttpMethod != "POST" || (at != path && at != path + "/avatar")) { Send(ctx, 404, new { error = "not_found" }); return; }

		Dictionary<string, object> body;
		using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = Json.DeserializeObject(r.ReadToEnd()) as Dictionary<string, object>;
		string id = Str(body, "id"), token = Str(body, "token"), known;
		if (body == null || id == "" || token == "") { Send(ctx, 400, new { error = "bad_request" }); return; }
		if (tokens.TryGetValue(id, out known) && known != token) { Send(ctx, 403, new { error = "forbidden" }); return; }

		if (at == path) {
			tokens[id] = token;
			Dictionary<string, object> row;
			if (!players.TryGetValue(id, out row)) players[id] = row = new Dictionary<string, object> { { "avatar", "" } };
			foreach (string k in new[] { "name", "hue", "xp", "seconds", "sessions", "streak", "best", "achievements" })
				row[k] = body.ContainsKey(k) ? body[k] : 0;
			row["updated"] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
			Send(ctx, 200, new { ok = true });
			return;
		}

		// The photo belongs to a player who posted a profile first
		Dictionary<string, object> player;
		if (!players.TryGetValue(id, out player)) { Send(ctx, 403, new { error = "forbidden" }); return; }
		if (body.ContainsKey("remove") && true.Equals(body["remove"])) {
			images.Remove((string)player["avatar"]);
			player["avatar"] = "";
			Send(ctx, 200, new { avatar = "" });
			return;
		}
		byte[] data;
		try { data = Convert.FromBase64String(Str(body, "image")); } catch (FormatException) { data = new byte[0]; }
		bool jpeg = data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;
		bool png = data.Length > 8 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
		if (!jpeg && !png) { Send(ctx, 400, new { error = "bad_image" }); return; }
		if (data.Length > MaxImage) { Send(ctx, 400, new { error = "too_big" }); return; }
		images.Remove((string)player["avatar"]);
		string name = Guid.NewGuid().ToString("D") + ".jpg";
		images[name] = data;
		player["avatar"] = name;
		Send(ctx, 200, new { avatar = name });
	}

	static object Board(string limit, string me) {
		int n;
		if (!int.TryParse(limit, out n) || n < 0) n = 50;
		var order = players.OrderByDescending(p => Convert.ToInt64(p.Value["xp"])).ToList();
		var rows = new List<Dictionary<string, object>>();
		Dictionary<string, object> mine = null;
		for (int i = 0; i < order.Count; i++) {
			var row = new Dictionary<string, object>(order[i].Value);
			row["rank"] = i + 1;
			if (order[i].Key == me) { row["you"] = true; mine = row; }
			if (i < n) rows.Add(row);
		}
		var result = new Dictionary<string, object> { { "players", rows } };
		if (mine != null) result["me"] = mine;
		return result;
	}

	static string Str(Dictionary<string, object> d, string k) {
		object v;
		return d != null && d.TryGetValue(k, out v) && v != null ? v.ToString() : "";
	}

	static void Send(HttpListenerContext ctx, int code, object body) {
		byte[] b = Encoding.UTF8.GetBytes(Json.Serialize(body));
		ctx.Response.StatusCode = code;
		ctx.Response.ContentType = "application/json";
		ctx.Response.OutputStream.Write(b, 0, b.Length);
		ctx.Response.Close();
	}
}

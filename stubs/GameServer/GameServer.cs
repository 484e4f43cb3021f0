// Stand-in for the game's web server: the PHP endpoints the WSRequest* classes call, answered from
// the runs, ghosts and stats submitted to it and its data folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class GameServer
{
	public class Run { public string Udid, Player, DeviceModel, OperatingSystem, DeathCause, LandingSection, SocialId, ClientVersion; public int PlayerLevel, CoinsCollected; public double Meters, FlightDuration; public bool Dead; }
	public class Ghost { public string Udid, Player, SocialId, ClientVersion, GhostData; public double Meters; public int NrGhostFrames, SerializationVersion, TerrainSeed; }
	public class StatsEvent { public string Udid, Player, ClientVersion, Action; public int PlayTimeSeconds, Value; }
	public class Store { public List<Run> Runs = new List<Run>(); public List<Ghost> Ghosts = new List<Ghost>(); public List<StatsEvent> Stats = new List<StatsEvent>(); }

	const int StatusCryptoError = 1001;
	static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
	// Compact, and no \u escapes: the client cuts the ghost reply with exact string patterns.
	static readonly JsonSerializerOptions replyOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	HttpListener listener;
	Thread thread;

	// What was submitted (kept in DataDir/state.json).
	public Store Data { get; private set; }
	public string DataDir { get; private set; }
	public int Port { get; private set; }
	public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

	// The shipped stubs/GameServer/data, found from the program's or the working folder.
	public static string DefaultDataDir
	{
		get
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					if (File.Exists(Path.Combine(dir.FullName, "GameServer.csproj")) && Directory.Exists(Path.Combine(dir.FullName, "data")))
						return Path.Combine(dir.FullName, "data");
					if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "GameServer", "data")))
						return Path.Combine(dir.FullName, "stubs", "GameServer", "data");
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "data");
		}
	}

	// Port 0 picks a free loopback port. A data folder without config.json is first filled with the
	// shipped defaults.
	public int Start(int port, string dataDir)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Directory.CreateDirectory(dataDir);
		if (!File.Exists(Path.Combine(dataDir, "config.json")))
			CopyDefaults(DefaultDataDir, dataDir);
		DataDir = dataDir;
		Port = port;
		string statePath = Path.Combine(dataDir, "state.json");
		Data = File.Exists(statePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(statePath), fileOptions) : new Store();
		listener = new HttpListener();
		listener.Prefixes.Add(BaseUrl + "/");
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
		return port;
	}

	public void Stop()
	{
		listener.Close();
		thread.Join();
	}

	static void CopyDefaults(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			if (Path.GetFileName(file) == "state.json")
				continue;
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target, true);
		}
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}
			try
			{
				Handle(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				try { Reply(context, 500, "text/plain", e.Message); } catch (Exception) { }
			}
		}
	}

	void Handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);
		if (path.StartsWith("/files/"))
		{
			string file = Path.Combine(DataDir, "files", Path.GetFileName(path));
			if (!File.Exists(file))
			{
				Reply(context, 404, "text/plain", "not found");
				return;
			}
			context.Response.ContentType = "application/octet-stream";
			byte[] bytes = File.ReadAllBytes(file);
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
			return;
		}
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
		string text;
		lock (Data)
		{
			text = Answer(path, request.QueryString, form, request.Url.GetLeftPart(UriPartial.Authority));
		}
		if (text == null)
			Reply(context, 404, "text/plain", "unknown endpoint");
		else
			Reply(context, 200, text.StartsWith("{") ? "application/json" : "text/plain", text);
	}

	static void Reply(HttpListenerContext context, int status, string contentType, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		context.Response.StatusCode = status;
		context.Response.ContentType = contentType + "; charset=utf-8";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	string Answer(string path, NameValueCollection q, NameValueCollection f, string baseUrl)
	{
		JsonObject reply = new JsonObject { ["State"] = 0, ["Message"] = "" };
		switch (path)
		{
			case "/scores_run_submit.php":
				if (!PepperOk(f["Pepper"], Floor(f["Meters"]) + Config("SubmitRunPepper")))
					return Refused(reply);
				Data.Runs.Add(new Run { Udid = f["Udid"], Player = f["Player"], PlayerLevel = Int(f["PlayerLevel"]), Meters = Num(f["Meters"]),
					FlightDuration = Num(f["FlightDuration"]), CoinsCollected = Int(f["CoinsCollected"]), DeviceModel = f["DeviceModel"],
					OperatingSystem = f["OperatingSystem"], Dead = Bool(f["Dead"]), DeathCause = f["DeathCause"], LandingSection = f["LandingSection"],
					SocialId = f["SocialId"], ClientVersion = f["ClientVersion"] });
				Save();
				break;
			case "/scores_run_get.php":
			{
				string sortBy = q["sort_by"] ?? "meters";
				Func<Run, double> key = sortBy == "duration" ? r => r.FlightDuration : sortBy == "coins" ? r => r.CoinsCollected : (Func<Run, double>)(r => r.Meters);
				var players = Players(key);
				reply["Highscores"] = new JsonArray(players.Take(10).Select((p, i) => (JsonNode)new JsonObject { ["Rank"] = i + 1, ["Udid"] = p[0].Udid,
					["Player"] = p[0].Player, ["PlayerLevel"] = p.Last().PlayerLevel, ["Meters"] = p[0].Meters, ["Coins"] = p[0].CoinsCollected,
					["Duration"] = p[0].FlightDuration, ["Landings"] = p.Count(r => !r.Dead), ["Deaths"] = p.Count(r => r.Dead) }).ToArray());
				reply["NrPlayers"] = players.Count;
				reply["SortBy"] = sortBy;
				break;
			}
			case "/scores_indicators_get.php":
				// Each player's best run; the 20 best, nearest first (the client takes them in
				// order of distance).
				reply["ScoreIndicators"] = new JsonArray(Players(r => r.Meters).Take(20).Select((p, i) => new { Run = p[0], Rank = i + 1 })
					.OrderBy(x => x.Run.Meters).Select(x => (JsonNode)new JsonObject { ["Player"] = x.Run.Player, ["Meters"] = x.Run.Meters,
					["Udid"] = x.Run.Udid, ["Rank"] = x.Rank, ["Dead"] = x.Run.Dead }).ToArray());
				break;
			case "/scores_ghost_submit.php":
			{
				if (!PepperOk(f["Pepper"], Floor(f["Meters"]) + Config("SubmitGhostPepper")))
					return Refused(reply);
				var ghost = new Ghost { Udid = f["Udid"], Player = f["Player"], Meters = Num(f["Meters"]), NrGhostFrames = Int(f["NrGhostFrames"]),
					GhostData = f["GhostData"], SocialId = f["SocialId"], SerializationVersion = Int(f["SerializationVersion"]),
					TerrainSeed = Int(f["TerrainSeed"]), ClientVersion = f["ClientVersion"] };
				// One ghost per player and terrain seed: the farthest.
				Ghost old = Data.Ghosts.Find(g => g.Udid == ghost.Udid && g.Player == ghost.Player && g.TerrainSeed == ghost.TerrainSeed);
				if (old == null || old.Meters < ghost.Meters)
				{
					Data.Ghosts.Remove(old);
					Data.Ghosts.Add(ghost);
					Save();
				}
				break;
			}
			case "/scores_ghost_get.php":
			{
				// Other players' ghosts for this seed: friends first, then the farthest; at most
				// 10.
				int seed = Int(q["terrainseed"]);
				string[] friends = (q["friends"] ?? "").Split(',');
				var ghosts = Data.Ghosts.Where(g => g.TerrainSeed == seed && g.NrGhostFrames > 0 && !(g.Udid == q["udid"] && g.Player == q["player"]))
					.OrderByDescending(g => friends.Contains(g.SocialId)).ThenByDescending(g => g.Meters).Take(10).ToList();
				reply["Ghosts"] = new JsonArray(ghosts.Select(g => (JsonNode)new JsonObject { ["Player"] = g.Player, ["NrGhostFrames"] = g.NrGhostFrames,
					["SocialId"] = g.SocialId, ["SerializationVersion"] = g.SerializationVersion }).ToArray());
				// Must stand right before TimeTaken; each ghost ends with ';'.
				reply["ConcatenatedGhostData"] = string.Concat(ghosts.Select(g => g.GhostData + ";"));
				break;
			}
			case "/gs.php":
				if (!PepperOk(f["Pepper"], f["Udid"] + Config("GameStatsPepper") + f["Player"]))
					return Refused(reply);
				foreach (StatsEvent e in JsonSerializer.Deserialize<List<StatsEvent>>(f["Events"] ?? "[]", fileOptions))
				{
					e.Udid = f["Udid"];
					e.Player = f["Player"];
					e.ClientVersion = f["ClientVersion"];
					Data.Stats.Add(e);
				}
				Save();
				break;
			case "/game_news.php":
			{
				JsonNode news = Find(ReadData("news.json").AsArray(), q["languageId"]);
				foreach (string name in new[] { "NewsId", "NewsTitle", "NewsText" })
					reply[name] = news == null ? (JsonNode)"" : news[name].DeepClone();
				break;
			}
			case "/reward_probabilities.php":
			{
				JsonNode table = ReadData("reward_probabilities.json");
				StringBuilder data = new StringBuilder();
				foreach (string name in new[] { "ConsumableAmountsProbability", "CoinAmountsProbability", "RewardTypesProbability" })
				{
					reply[name] = table[name].DeepClone();
					foreach (JsonNode value in table[name].AsArray())
						data.Append(value.ToString());
				}
				reply["Signature"] = Md5(data + Config("RewardProbabilitiesKey"));
				break;
			}
			case "/products.php":
			{
				JsonArray products = ReadData("products.json").AsArray();
				reply["Products"] = products.DeepClone();
				reply["Signature"] = Md5(products.Sum(p => p["Amount"].GetValue<int>()).ToString(CultureInfo.InvariantCulture) + Config("ProductsKey"));
				break;
			}
			case "/loca.php":
			{
				JsonNode loca = Find(ReadData("loca.json").AsArray(), q["languageId"]);
				reply["LanguageId"] = loca == null ? (JsonNode)q["languageId"] : loca["LanguageId"].DeepClone();
				reply["Version"] = loca == null ? (JsonNode)0 : loca["Version"].DeepClone();
				reply["Url"] = loca == null ? "" : baseUrl + "/files/" + loca["File"];
				break;
			}
			case "/stages.php":
			{
				// The bundle list (any platform); a Url without scheme names a file in the data
				// folder's files/.
				JsonArray bundles = ReadData("bundles.json")["AssetBundles"].DeepClone().AsArray();
				foreach (JsonNode bundle in bundles)
				{
					if (!bundle["Url"].ToString().Contains("://"))
						bundle["Url"] = baseUrl + "/files/" + bundle["Url"];
				}
				reply["AssetBundles"] = bundles;
				break;
			}
			default:
				return null;
		}
		reply["TimeTaken"] = 0.0;
		return reply.ToJsonString(replyOptions);
	}

	// Runs grouped per (Udid, Player), each group's best run (by key) first, the groups best first.
	List<Run[]> Players(Func<Run, double> key)
	{
		return Data.Runs.GroupBy(r => r.Udid + "\n" + r.Player).Select(g => g.OrderByDescending(key).ToArray())
			.OrderByDescending(p => key(p[0])).ToList();
	}

	static JsonNode Find(JsonArray entries, string languageId)
	{
		return entries.FirstOrDefault(e => string.Equals(e["LanguageId"].ToString(), languageId, StringComparison.OrdinalIgnoreCase));
	}

	JsonNode ReadData(string name)
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, name)));
	}

	// The secrets shared with the client (the placeholder values its request and response classes
	// hold).
	string Config(string name)
	{
		return ReadData("config.json")[name].ToString();
	}

	static string Refused(JsonObject reply)
	{
		reply["State"] = StatusCryptoError;
		reply["Message"] = "Pepper mismatch";
		reply["TimeTaken"] = 0.0;
		return reply.ToJsonString(replyOptions);
	}

	static bool PepperOk(string pepper, string data)
	{
		return string.Equals(pepper, Md5(data), StringComparison.OrdinalIgnoreCase);
	}

	static string Md5(string text)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}

	static double Num(string s) { return double.Parse(s ?? "0", CultureInfo.InvariantCulture); }
	static int Int(string s) { return int.Parse(s ?? "0", CultureInfo.InvariantCulture); }
	static bool Bool(string s) { return string.Equals(s, "true", StringComparison.OrdinalIgnoreCase) || s == "1"; }
	static string Floor(string meters) { return ((int)Math.Floor(Num(meters))).ToString(CultureInfo.InvariantCulture); }

	void Save()
	{
		File.WriteAllText(Path.Combine(DataDir, "state.json"), JsonSerializer.Serialize(Data, fileOptions));
	}
}

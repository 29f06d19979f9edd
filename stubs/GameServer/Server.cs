// Stand-in for the game's server: answers the client's JSON requests over HTTP on 127.0.0.1 from a JSON
// store of accounts and players (PlayerInfo's saved fields), and serves the data sheets at /data/<Name>.csv.
// A request to .../<Api> runs Handlers.<Api>(Request); the store is saved after each request.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	public class Server
	{
		readonly HttpListener m_Listener = new HttpListener();
		internal readonly string m_DataDir;
		Thread m_Thread;

		public bool Maintenance;
		public int LatestVersion = 23;
		public Store Store;

		public Server(int port, string storePath, string dataDir)
		{
			m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_DataDir = dataDir;
			Store = new Store(storePath, dataDir);
		}

		public void Start()
		{
			m_Listener.Start();
			m_Thread = new Thread(Serve) { IsBackground = true };
			m_Thread.Start();
		}

		public void Stop()
		{
			m_Listener.Close();
		}

		void Serve()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try { context = m_Listener.GetContext(); }
				catch (Exception) { return; }
				try { lock (Store) Answer(context); }
				catch (Exception e) { Console.Error.WriteLine(e); }
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			byte[] answer;
			if (path.StartsWith("/data/"))
			{
				string file = Path.Combine(m_DataDir, Path.GetFileName(path));
				if (!File.Exists(file)) { context.Response.StatusCode = 404; context.Response.Close(); return; }
				answer = File.ReadAllBytes(file);
				context.Response.ContentType = "text/csv";
			}
			else
			{
				MethodInfo handler = typeof(Handlers).GetMethod(path.Substring(path.LastIndexOf('/') + 1), BindingFlags.Public | BindingFlags.Static);
				if (handler == null) { context.Response.StatusCode = 404; context.Response.Close(); return; }
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				Request r = new Request(this, JsonMapper.ToObject(string.IsNullOrEmpty(body) ? "{}" : body));
				try { handler.Invoke(null, new object[] { r }); }
				catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); r.Fail(-1, e.InnerException.Message); }
				Store.Save();
				answer = Encoding.UTF8.GetBytes(Store.Json(r.Reply));
				context.Response.ContentType = "application/json";
			}
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	public class Request
	{
		public readonly Server Server;
		public readonly Store Store;
		public readonly JsonData Body;
		public readonly JsonData Reply = new JsonData();
		JsonData m_Player;

		public Request(Server server, JsonData body)
		{
			Server = server;
			Store = server.Store;
			Body = body;
			Reply["ERROR"] = 0;
		}

		// The stored player of Body's "playerID", or of its "userID" for a request queued offline.
		public JsonData Player
		{
			get
			{
				if (m_Player == null)
				{
					int id = Body.ContainsKey("playerID") ? (int)Body["playerID"] : -1;
					m_Player = Store.Player(id != -1 || !Body.ContainsKey("userID") ? id : (int)Body["userID"]);
				}
				return m_Player;
			}
		}

		public void Fail(int error, string message)
		{
			Reply["ERROR"] = error;
			Reply["LOCALIZED_ERROR_MESSAGE"] = message;
		}

		// Puts the stored player's current values of these fields under Reply["player"].
		public void Changed(params string[] fields)
		{
			if (!Reply.ContainsKey("player")) Reply["player"] = new JsonData();
			foreach (string field in fields)
				Reply["player"][field] = Player[field];
		}
	}

	public class Store
	{
		readonly string m_Path;
		public readonly JsonData Root;
		public readonly JsonData StartConfig = new JsonData();

		public Store(string path, string dataDir)
		{
			m_Path = path;
			Root = File.Exists(path) && new FileInfo(path).Length > 0 ? JsonMapper.ToObject(File.ReadAllText(path)) : JsonMapper.ToObject("{\"nextID\":1,\"accounts\":{},\"players\":{}}");
			string[] config = File.ReadAllLines(Path.Combine(dataDir, "Config.csv"));
			string[] names = config[0].Split(','), values = config[1].Split(',');
			for (int i = 0; i < names.Length; i++)
				StartConfig[names[i]] = values[i];
		}

		public JsonData Accounts { get { return Root["accounts"]; } }
		public JsonData Players { get { return Root["players"]; } }

		public JsonData Player(int id)
		{
			return Players.ContainsKey(id.ToString()) ? Players[id.ToString()] : null;
		}

		// A section of the store for data that is no player's own field (e.g. mail, friends).
		public JsonData Section(string name)
		{
			if (!Root.ContainsKey(name)) Root[name] = JsonMapper.ToObject("{}");
			return Root[name];
		}

		public JsonData NewPlayer(string loginID, string loginPW)
		{
			int id = (int)Root["nextID"];
			Root["nextID"] = id + 1;
			JsonData player = JsonMapper.ToObject("{\"m_StanceInfos\":[{\"id\":1,\"itemIndex\":\"1\",\"level\":1,\"trainValue\":0}],\"m_MystiqueInfos\":[],\"m_ArtifactInfos\":[],"
				+ "\"m_EquipedMystiques\":[],\"m_EquipedMystiquesSlot\":[],\"m_EquipedArtifacts\":[],\"m_EquipedArtifactsSlot\":[],\"m_BoosterItemInventory\":[],"
				+ "\"m_ClearedStages_Nomal\":[],\"m_ClearedStages_Hard\":[],\"m_AchievementInfos\":{}}");
			player["m_PlayerID"] = id;
			player["m_LoginID"] = loginID;
			player["m_Nickname"] = "";
			player["m_Money"] = int.Parse((string)StartConfig["startGold"]);
			player["m_Cash"] = int.Parse((string)StartConfig["startCash"]);
			player["m_Stamina"] = int.Parse((string)StartConfig["startStamina"]);
			player["m_Level"] = 1;
			player["m_Exp"] = 0;
			player["m_EquipedStance"] = "1";
			player["m_MystiqueSlot"] = 1;
			player["m_ArtifactSlot"] = 1;
			player["m_ArtifactInvenMax"] = 20;
			player["m_TutorialState"] = 0;
			Players[id.ToString()] = player;
			JsonData account = new JsonData();
			account["pw"] = loginPW;
			account["playerID"] = id;
			Accounts[loginID] = account;
			return player;
		}

		public void Save()
		{
			File.WriteAllText(m_Path, Json(Root));
		}

		// JsonData.ToJson keeps the text it made once, even after a child changes; this writes it anew.
		public static string Json(JsonData data)
		{
			JsonWriter writer = new JsonWriter();
			data.ToJson(writer);
			return writer.ToString();
		}
	}
}

// The game server's stand-in for a test: a Server on a free port with a fresh store and the shipped
// sheets, its host mapped; Boot starts the game afresh, Login takes a new player into the lobby.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

public class TestServer : IDisposable
{
	public readonly Server Server;
	public readonly string Address;
	readonly string m_PrefsPath = Path.GetTempFileName();

	// dataDir: the sheets it serves, by default those shipped with the game.
	public TestServer(bool maintenance = false, string dataDir = null)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "127.0.0.1:" + port;
		Server = new Server(port, Path.GetTempFileName(), dataDir ?? Path.Combine(AppContext.BaseDirectory, "Resources", "Data"));
		Server.Maintenance = maintenance;
		Server.Start();
	}

	// The logged-in player as the server stores it.
	public JsonData Player { get { return Server.Store.Player(PlayerInfo.Instance.m_PlayerID); } }

	// Starts the game as a new process would: the game's static state anew, on this test's device
	// (PlayerPrefs empty at the first boot, kept by the next).
	public void Boot(bool online)
	{
		Engine.Reset();
		ResetGame();
		Engine.PlayerPrefsPath = m_PrefsPath;
		Host.Start(online, Address);
	}

	// Sets the static fields of the game, of the plug-in and NGUI stand-ins and of Social back to
	// their initial values, as at a process start (the engine's own are Engine.Reset's).
	public static void ResetGame()
	{
		Type[] types = Array.FindAll(typeof(PlayerInfo).Assembly.GetTypes().Concat(typeof(Localization).Assembly.GetTypes()).ToArray(),
			t => !t.IsGenericTypeDefinition && (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine") || t == typeof(Social)));
		foreach (Type type in types)
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		for (int pass = 0; pass < 2; pass++)
			foreach (Type type in types)
				if (type.TypeInitializer != null)
					((Action)Activator.CreateInstance(typeof(Action), null, type.TypeInitializer.MethodHandle.GetFunctionPointer()))();
		UnityEngine.Random.seed = 1;
	}

	// Boots online, taps the title: the login screen checks the version, signs in with Google, joins
	// and logs in a new player, loads the data from the server and goes to the lobby.
	public void Login()
	{
		Boot(true);
		Engine.Run(6f);
		Host.Execute("click SplashManager", TextWriter.Null);
		Run(() => Application.loadedLevelName == "GameScene01_test1");
		Engine.Run(1f);
	}

	// Logs out from the options and runs on to the title, where a tap logs in anew.
	public static void LogOut()
	{
		Host.Execute("click Button_Option", TextWriter.Null);
		Host.Execute("click m_BtnLogout", TextWriter.Null);
		Host.Execute("click m_TwoBtn/Btn_Ok", TextWriter.Null);
		Engine.Run(6f);
	}

	// Runs frames until the condition holds (at most a minute of game time, real waits for the server).
	public static void Run(Func<bool> condition)
	{
		for (int i = 0; i < 1800 && !condition(); i++)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(condition());
	}

	public void Dispose()
	{
		Server.Stop();
	}
}

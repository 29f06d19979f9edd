/*
 * The game server's client. CreatePacket makes a request to an API under the base URL, its data
 * as JSON text with the player's "userID" first; Send posts it, and Update, run each frame by
 * ServerManager, hands each answered request's reply (the JSON filling a packet of the type it was
 * created as, the whole answer in m_Reply, its "player" fields applied to PlayerInfo on success) to
 * its callback, one request after another, with success when ERROR is NONE. The nested classes are the replies and the records in them.
 */
using System.Collections.Generic;
using HttpNetwork;
using LitJson;
using UnityEngine;

public class CustomNetwork
{
	public enum NetworkError
	{
		NONE = 0,
		NETWORK_FAIL = -1,
		ID_DUPLICATION = -101,
		LOGIN_FAIL = -102,
		MAINTENANCE = -999,
	}

	public class LoadIngImage
	{
		public int i;
		public string u;
		public string c;
	}

	public class ServerItemInfo
	{
		public int i;
		public string o;
		public int l;
		public int t;
	}

	public class RankInfo
	{
		public int rank;
		public int userID;
		public string nickname;
		public int level;
		public int score;
		public ServerItemInfo character;
	}

	public class LeagueInfo
	{
		public int grade;
		public int rank;
	}

	public class MessageInfo
	{
		public int messageID;
		public int giftType;
		public int itemID;
		public int amount;
		public string nickname;
		public string text;
		public int receiveLimitTime;
	}

	public class UserDetailInfo
	{
		public string nickname;
		public int level;
		public int leagueGrade;
		public ServerItemInfo character;
		public ServerItemInfo[] skills;
		public ServerItemInfo[] treasures;
	}

	public class CHECKVESION : Packet
	{
		public int version;
		public string packageURL;
		public int maintenanceTime;
		public LoadIngImage[] loadingImage;
	}

	public class GAMERESULT : Packet
	{
		public int bestScore;
	}

	public class RANKLIST : Packet
	{
		public RankInfo[] ranking;
		public RankInfo my;
		public LeagueInfo league;
		public LeagueInfo lastLeague;
		public int nextLeagueTime;
	}

	public class MESSAGELIST : Packet
	{
		public MessageInfo[] messages;
	}

	public class MESSAGELISTRECEIVE : Packet
	{
		public int itemOriginalID;
	}

	public class USERDETAIL : Packet
	{
		public UserDetailInfo detail;
	}

	public class GATCHA : Packet
	{
		public int buyID;
		public int itemID;
		public int itemOriginalID;
	}

	public class UPGRADEITEM : Packet
	{
		public int upgrade;
	}

	class Request
	{
		public Packet packet;
		public PlayerInfo.OnResult callback;
	}

	private string m_BaseUrl;
	private List<Request> m_Requests = new List<Request>();

	public void SetBaseUrl(string url)
	{
		m_BaseUrl = url;
	}

	public T CreatePacket<T>(string api, object data) where T : Packet, new()
	{
		T packet = new T();
		packet.m_url = m_BaseUrl + api;
		string json = JsonMapper.ToJson(data);
		packet.objectToSend = "{\"userID\":" + PlayerInfo.Instance.m_PlayerID + (json.Length > 2 ? "," : "") + json.Substring(1);
		return packet;
	}

	public void Send(Packet packet, PlayerInfo.OnResult callback)
	{
		m_Requests.Add(new Request { packet = packet, callback = callback });
	}

	public void Update()
	{
		// One request at a time, in the order sent, so that the server applies them in that order.
		while (m_Requests.Count > 0)
		{
			Request request = m_Requests[0];
			WWW www = request.packet.GetWWW();
			if (!www.isDone)
				return;
			m_Requests.RemoveAt(0);

			Packet reply = request.packet;
			if (www.error != null)
			{
				reply.ERROR = (int)NetworkError.NETWORK_FAIL;
				reply.LOCALIZED_ERROR_MESSAGE = Locale.Get("~NetworkDisable");
			}
			else
			{
				reply = (Packet)JsonMapper.ToObject(www.text, reply.GetType());
				reply.m_Reply = JsonMapper.ToObject(www.text);
				if (reply.ERROR == (int)NetworkError.NONE)
					PlayerInfo.Instance.ApplyReply(reply);
			}

			if (request.callback != null)
				request.callback(reply, reply.ERROR == (int)NetworkError.NONE);
		}
	}
}

/*
 * One request to the game server: the JSON text posted to m_url, and, in the reply classes that
 * derive from it (CustomNetwork's packets), the fields the server's JSON answer fills, with its
 * ERROR code and message; m_Reply keeps the whole answer. offlineMode is set while the player plays offline.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace HttpNetwork
{
	public class Packet
	{
		public static bool offlineMode = false;

		public int ERROR;
		public string LOCALIZED_ERROR_MESSAGE;
		public string m_url;
		public object objectToSend;
		public LitJson.JsonData m_Reply;

		private WWW m_WWW;

		public object GetSendingObject()
		{
			return objectToSend;
		}

		public WWW GetWWW()
		{
			if (m_WWW == null)
				RebuildWWW();
			return m_WWW;
		}

		public void RebuildWWW()
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/json";
			m_WWW = new WWW(m_url, Encoding.UTF8.GetBytes((string)objectToSend), headers);
		}
	}
}

/*
 * The player's daily missions, each a row of GameInfo.m_DailyMissionTable with the player's count.
 * CheckOutGameMission counts an action done outside a run (a clear, a purchase, an enchant) toward
 * every mission of that kind whose target is "All" or the item's type (for a clear, the stage's number).
 * Set takes the day's list from the server, which counts the runs' kills and scores and the check-in;
 * UI_Mission_Notice tells of each mission finished.
 */
using System.Collections.Generic;

public class MissionManager
{
	static MissionManager _instance;
	public static MissionManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new MissionManager();
			return _instance;
		}
	}

	public enum eMissionType2
	{
		Clear,
		Buy,
		Enchant,
		EnchantFull
	}

	public class Mission
	{
		public int m_missionID;
		public GameInfo.DailyMissionInfo m_Info;
		public int m_Count;
		public bool m_bSuccess;

		public Mission(int missionID, int index, int count)
		{
			m_missionID = missionID;
			m_Info = GameInfo.m_DailyMissionTable[index];
			m_Count = count;
			m_bSuccess = count >= m_Info.targetValue;
		}
	}

	public List<Mission> m_MissionList = new List<Mission>();

	// Today's missions from the server's Lobby reply, keeping the counts made since.
	public void Set(LitJson.JsonData missions)
	{
		List<Mission> list = new List<Mission>();
		foreach (LitJson.JsonData data in missions)
		{
			Mission old = m_MissionList.Find(x => x.m_missionID == (int)data["missionID"]);
			if (!(bool)data["done"])
			{
				Mission mission = old ?? new Mission((int)data["missionID"], (int)data["index"], (int)data["count"]);
				Count(mission, System.Math.Max((int)data["count"], mission.m_Count));
				list.Add(mission);
			}
		}
		m_MissionList = list;
	}

	public void RemoveMission(Mission mission)
	{
		m_MissionList.Remove(mission);
	}

	public void CheckOutGameMission(eMissionType2 type, GameInfo.ItemInfo item)
	{
		string target = item != null ? item.itemType : (Config.Instance.wave + 1).ToString();
		foreach (Mission mission in m_MissionList)
		{
			if (mission.m_Info.missionType2 == type.ToString() && (mission.m_Info.target == "All" || mission.m_Info.target == target))
				Count(mission, mission.m_Count + 1);
		}
	}

	// Sets a mission's count; the mission notice tells of a mission that this finishes.
	void Count(Mission mission, int count)
	{
		bool done = mission.m_bSuccess;
		mission.m_Count = count;
		mission.m_bSuccess = count >= mission.m_Info.targetValue;
		if (!done && mission.m_bSuccess && UI_Mission_Notice.Instance != null)
			UI_Mission_Notice.Instance.Show_MissionNotice(UIAtlasManager.Instance.GetMissionIcon(mission.m_Info.missionType1), mission.m_Info.localizedDesc);
	}
}

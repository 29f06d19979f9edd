/*
 * The event of the day: each day of the week has one event type, and its factor is the day's
 * value in Config (daliyEventFactorMonday and so on).
 */
using System;

public class DaliyEventManager
{
	static DaliyEventManager _instance;
	public static DaliyEventManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new DaliyEventManager();
			return _instance;
		}
	}

	public enum eDaliyEventType
	{
		StageResultMoneyUp,
		SurvivalResultMoneyUp,
		LevelExpUp,
		DrawPriceDown,
		EnchantProbabilityUp,
		DaliyMissionRewardUp
	}

	/// <summary>
	/// Indexed by (int)DayOfWeek, which runs from Sunday = 0 to Saturday = 6. Entry 0 is Sunday's
	/// event (LevelExpUp), entry 3 is Wednesday's (also LevelExpUp), and entry 6 is Saturday's
	/// (DaliyMissionRewardUp).
	/// </summary>
	static readonly eDaliyEventType[] m_DayEvents = {
		eDaliyEventType.LevelExpUp,
		eDaliyEventType.StageResultMoneyUp,
		eDaliyEventType.SurvivalResultMoneyUp,
		eDaliyEventType.LevelExpUp,
		eDaliyEventType.DrawPriceDown,
		eDaliyEventType.EnchantProbabilityUp,
		eDaliyEventType.DaliyMissionRewardUp
	};

	/// <summary>
	/// Reads the local clock on every call, so the answer changes at local midnight. For example,
	/// on a Friday (5) only EnchantProbabilityUp returns true.
	/// </summary>
	public bool IsDaliyEventActive(eDaliyEventType type)
	{
		return m_DayEvents[(int)DateTime.Now.DayOfWeek] == type;
	}

	/// <summary>
	/// Returns today's factor whatever event the caller has in mind. Sunday matches no case and
	/// falls through to the last line.
	/// </summary>
	public float GetFactor()
	{
		switch (DateTime.Now.DayOfWeek)
		{
		case DayOfWeek.Monday: return Config.Instance.daliyEventFactorMonday;
		case DayOfWeek.Tuesday: return Config.Instance.daliyEventFactorTuesday;
		case DayOfWeek.Wednesday: return Config.Instance.daliyEventFactorWednesday;
		case DayOfWeek.Thursday: return Config.Instance.daliyEventFactorThursday;
		case DayOfWeek.Friday: return Config.Instance.daliyEventFactorFriday;
		case DayOfWeek.Saturday: return Config.Instance.daliyEventFactorSaturday;
		}
		return Config.Instance.daliyEventFactorSunday;
	}
}

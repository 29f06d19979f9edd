// The rules of the current run: its mode, the mode set (stage, survival, tower) and the hard flag.
public class GameMode
{
	public enum eMode
	{
		Normal,
		SpeedRound,
		TrapRound,
		MobRound,
		BossRound,
		BossRound_Raid,
		DefenderRound,
		DaggerRound,
		BombRound,
		WeaponBossRound,
		RetroFilmRound,
		ThunderStormRound,
		LightSwordRound,
		NunchakuRound,
		SmashRound,
		Bigger,
		PVP,
	}

	public enum Style
	{
		/// <summary>
		/// Numbering starts at 1 so that the default 0 means no style. Hero.Update drains life only
		/// when m_Style is not that default.
		/// </summary>
		HPCONSUME_SURVIVAL = 1,
		HPCONSUME_DEATH_SURVIVAL,
	}

	public static eMode m_Mode;
	public static Style m_Style;
	/// <summary>
	/// Hero.Die reads 1 as the survival continue limit, and 2 as a run with no revival offer.
	/// </summary>
	public static int GameModeSet;
	public static bool IsHard;
	public static Weapon ThrowModeWeapon;

	/// <summary>
	/// True for exactly eight modes. Every other mode, including Normal and PVP, shows skills.
	/// </summary>
	public static bool IsHideSkill
	{
		get
		{
			switch (m_Mode)
			{
			case eMode.SpeedRound:
			case eMode.BossRound:
			case eMode.BossRound_Raid:
			case eMode.DefenderRound:
			case eMode.DaggerRound:
			case eMode.BombRound:
			case eMode.LightSwordRound:
			case eMode.NunchakuRound:
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Read live from the hero on each access rather than stored.
	/// </summary>
	public static bool CheckHealSpawn { get { return !GameManager.Instance.m_Hero.IsLifeFull; } }
}

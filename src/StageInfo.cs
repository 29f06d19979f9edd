// One row of the stage, wave or tower sheet: the run's mode, stream tuning, enemy count and mix, and rewards.
using System.Collections.Generic;

public class StageInfo
{
	public class EnemyDesc
	{
		public Enemy.eEnemyType type;

		public EnemyDesc(Enemy.eEnemyType type)
		{
			this.type = type;
		}
	}

	public int index;
	public int isHard;
	public string gameMode;
	public string desc;
	public int unlockAchievementId;
	public int AdRevival;

	/// <summary>
	/// enemyCount is only returned by GetStreamEnemy and is never checked against the five per-type
	/// counts below, which alone fill BuildEnemyTypeQueue.
	/// </summary>
	public int enemyCount;
	public int enemyNormal;
	public int enemyColour;
	public int enemyBrawler;
	public int enemyHealer;
	public int enemyPoison;

	public int colourMaxLifeCount;
	public int brawlerMaxLifeCount;

	public float streamSpeedMin;
	public float streamSpeedMax;
	public float enemyMinDistance;
	public float enemyMaxDistance;
	public float spawnMinDelay;
	public float spawnMaxDelay;
	public float damageFactor;
	public float timeLimit;
	public float firePillarTimer;

	public float normalWeaponRate;
	public float specialWeaponRate;
	public float throwWeaponRate;
	public float throwerRate;
	public float ballRate;
	public float specterRate;

	public string rewardType1;
	public int rewardValue1;

	public int gradeReward1Count;
	public int gradeReward2Count;
	public int gradeReward3Count;
	public string gradeRewardType1;
	public string gradeRewardType2;
	public string gradeRewardType3;
	public int gradeRewardValue1;
	public int gradeRewardValue2;
	public int gradeRewardValue3;

	public GameMode.eMode GetGameMode()
	{
		// gameMode must hold an eMode member name exactly, since this Enum.Parse overload is
		// case-sensitive; other text, empty or null makes it throw.
		return (GameMode.eMode)System.Enum.Parse(typeof(GameMode.eMode), gameMode);
	}

	public int GetStreamEnemy()
	{
		return enemyCount;
	}

	public List<EnemyDesc> BuildEnemyTypeQueue()
	{
		List<EnemyDesc> queue = new List<EnemyDesc>();
		AddEnemies(queue, Enemy.eEnemyType.Normal, enemyNormal);
		AddEnemies(queue, Enemy.eEnemyType.Colour, enemyColour);
		AddEnemies(queue, Enemy.eEnemyType.Brawler, enemyBrawler);
		AddEnemies(queue, Enemy.eEnemyType.Healer, enemyHealer);
		AddEnemies(queue, Enemy.eEnemyType.Poison, enemyPoison);

		// Fisher–Yates shuffle: each slot from the end swaps with a random slot at or before it,
		// and Random.Range's int max is exclusive, hence i + 1. E.g. 2 Normal and 1 Healer end as
		// N,N,H, N,H,N or H,N,N.
		for (int i = queue.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			EnemyDesc tmp = queue[i];
			queue[i] = queue[j];
			queue[j] = tmp;
		}

		// A row with all five counts at zero or below still yields one Normal foe, so callers
		// never get an empty queue.
		if (queue.Count == 0)
			queue.Add(new EnemyDesc(Enemy.eEnemyType.Normal));

		return queue;
	}

	/// <summary>
	/// Appends count copies of the type; zero or a negative count adds none.
	/// </summary>
	private void AddEnemies(List<EnemyDesc> queue, Enemy.eEnemyType type, int count)
	{
		for (int i = 0; i < count; i++)
			queue.Add(new EnemyDesc(type));
	}
}

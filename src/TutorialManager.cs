// The values of PlayerInfo.m_TutorialState that mark the end of each part of the beginner tutorial.
public static class TutorialManager
{
	public static class TutorialType
	{
		public const int BeginnerBattle = 1;
		public const int BeginnerStance = 2;
	}
}

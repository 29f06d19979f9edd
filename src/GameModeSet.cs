// The mode sets a run belongs to, as the numbers GameMode.GameModeSet holds.
public enum GameModeSet
{
	GAMEMODE_ARENA = 3,
}

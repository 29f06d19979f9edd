// Shared enums of the game.
public class EnumDefine
{
	public enum EventType
	{
		GoogleFriendPoint
	}
}

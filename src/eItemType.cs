// The kinds of item, named as GameInfo.ItemInfo.itemType spells them.
public enum eItemType
{
	Stance,
	Mystique,
	Artifact
}

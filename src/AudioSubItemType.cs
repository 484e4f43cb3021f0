/// <summary>
/// A sub item is either a single clip or another item.
/// </summary>
public enum AudioSubItemType  {
	Clip,
	Item
}

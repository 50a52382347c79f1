namespace EGO
{
	/// <summary>
	/// Rarity of a ghost; each one has its own Resources folder of ghost prefabs.
	/// </summary>
	public enum GhostType
	{
		Common,
		Uncommon,
		Rare
	}
}

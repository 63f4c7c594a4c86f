namespace NekoKaidan {
	/// <summary>
	/// Saved per stage as an int; the value indexes the per-state sprites and colours.
	/// </summary>
	public enum StageState {
		Locked,
		Opened,
		Cleared
	}
}

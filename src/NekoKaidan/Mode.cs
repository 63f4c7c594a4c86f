namespace NekoKaidan {
	/// <summary>
	/// Game modes; the value indexes per-mode arrays and names, so the order is fixed.
	/// </summary>
	public enum Mode {
		Normal,
		Hard,
		VeryHard
	}
}

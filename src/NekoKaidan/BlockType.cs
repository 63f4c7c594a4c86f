namespace NekoKaidan {
	public enum BlockType {
		Normal,
		Fire,
		Blind,
		Front,
		Goal
	}
}

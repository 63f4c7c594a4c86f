namespace NekoKaidan {
	public enum StageType {
		Normal,
		Movie,
		Campaign
	}
}

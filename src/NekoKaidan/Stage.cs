/*
 * Plain data that LitJson fills from a stage JSON file through StageLoader; each property name
 * must match its JSON key.
 */
namespace NekoKaidan {
	public class Stage {
		public int no { get; set; }
		public bool left { get; set; }
		public int fall { get; set; }
		public int[] blocks { get; set; }
		public int[] blind { get; set; }
		public int[] fire { get; set; }
		public int[] front { get; set; }
	}
}

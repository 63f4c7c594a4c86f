/*
 * A fire block that adds no behaviour of its own to Block.
 */
using UnityEngine;


namespace NekoKaidan
{
	/// <summary>
	/// 火ブロック
	/// </summary>
	public class BlockFire : Block
	{	
		protected override void Start ()
		{
			base.Start ();
		}
	}
}

/*
 * A Graphic that draws nothing: it lets the base class fill the vertex list, then clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GraphicCast : Graphic {

#region implemented abstract members of Graphic

	protected override void OnFillVBO (System.Collections.Generic.List<UIVertex> vbo) {
		base.OnFillVBO (vbo);
		vbo.Clear ();
	}

#endregion

}

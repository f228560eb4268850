/*
 * A UI Graphic that draws no vertices but answers every raycast, so it catches input over its rect
 * without being seen.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


public class Touchable : Graphic
{
	#region implemented abstract members of Graphic
	protected override void OnFillVBO (List<UIVertex> vbo)
	{
		
	}
	
	public override bool Raycast (Vector2 sp, Camera eventCamera)
	{
		return true;
	}
	#endregion
}

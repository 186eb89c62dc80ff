/*
 * Copies the sorting layer name and order from one sprite renderer to another when both are set,
 * then finishes.
 */
using UnityEngine;

public class ActionChangeSpriteRenderLayer : ActionBase
{
	public	SpriteRenderer	dstSprite = null;
	public	SpriteRenderer	srcLayer  = null;

	protected override void DoAction() 
	{
		if(dstSprite && srcLayer) 
		{
			dstSprite.sortingLayerName = srcLayer.sortingLayerName;
			dstSprite.sortingOrder = srcLayer.sortingOrder;
		}
		Finish();
	}
}

/*
 * Copies the stored sorting layer ID and order, which are kept in hidden serialized fields, onto
 * the renderer when it is set, then finishes.
 */
using UnityEngine;

public class ActionChangeRenderLayer : ActionBase {
	[SerializeField]
	public Renderer _renderer;

	[SerializeField][HideInInspector]
	private int	_layer = 0;

	[SerializeField][HideInInspector]
	private int _order = 0;

	protected override void DoAction() {

		if (_renderer != null)
		{
			_renderer.sortingLayerID = _layer;
			_renderer.sortingOrder = _order;
		}
		Finish();
	}
}

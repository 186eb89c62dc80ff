/*
 * Applies the serialized tint and black colours to the renderer's material every frame.
 */
using UnityEngine;

namespace galnovex
{
	// On Update() tints the material.
	public class TintColor : MonoBehaviour 
	{
		private Renderer _renderer;
		[SerializeField]
		private Color _tint = Color.white;

		[SerializeField]
		private Color _black = Color.black;
		
		private int _blackColorId;

		// .ctor
		public  TintColor()
		{
		}
		
		
		// Updates Effect
		void Update () 
		{
			// Looks up the renderer and the property id on the first Update instead of at
			// construction time.
			if( _renderer == null ) {
				_blackColorId = Shader.PropertyToID( "_Black" );
				_renderer = GetComponent<Renderer>();
			}
			
			// In play mode the per-renderer material instance is used, so the shared material
			// asset is left unchanged. Outside play mode the shared material is edited.
			var material = Application.isPlaying ? _renderer.material : _renderer.sharedMaterial;
			material.color = _tint;
			material.SetColor( _blackColorId, _black );
		}
	}
}

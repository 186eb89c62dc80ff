/*
 * Runs a scrubbing game. While a touch drags across the dirt sprite, the rag sprite's alpha is
 * added into a mask texture that the dirt material reads as _MaskTex. After each change, a grid of
 * samples estimates the cleaned share. Once that share reaches _clearThreshold, a coroutine fades
 * the dirt out and then starts the controller's actions. The mask is built in Awake, so both
 * renderers and their sprites must already be set.
 */
using UnityEngine;
using System.Collections;

namespace galnovex
{
	public class DirtActionController : ActionControllerBase
	{
		[SerializeField][Range(0, 1)]
		private float _clearThreshold = 0.8f;

		[SerializeField]
		private int _gridSize = 10;

		[SerializeField]
		private SpriteRenderer _dirtRenderer = null;

		[SerializeField]
		private SpriteRenderer _ragRenderer = null;

		[SerializeField]
		public AudioSource _audioSource = null;

		private Texture2D _dirtTexture = null;
		private State _state = State.Stay;
		private Color[] _ragPixels;
		/// <summary>
		/// Holds the mask in memory with one Color per dirt sprite pixel, row by row. Alpha
		/// measures how clean each pixel is.
		/// </summary>
		private Color[] _dirtPixels;
		private Vector3 _lastTouchPosition = Vector3.zero;
		private float _clearPercent = 0;
		private bool _draging = false;

		private bool ValidData
		{
			get { return _dirtRenderer != null && _dirtRenderer.sprite.texture != null &&
						 _ragRenderer != null && _ragRenderer.sprite.texture != null; }
		}

		// percent of clear part of the dirt area
		private float CleanPercent
		{
			get
			{
				if (!ValidData)
					return 0;

				int textureWidth = (int)_dirtRenderer.sprite.rect.width;
				int textureHeight = (int)_dirtRenderer.sprite.rect.height;
				// Samples the centre of each grid cell. With a 200-pixel-wide sprite and _gridSize
				// 10, stepX is 20, so the columns read are 10, 30, and so on up to 190.
				int stepX = textureWidth / _gridSize;
				int stepY = textureHeight / _gridSize;

				int cleanCount = 0;
				for (int y = 0; y < _gridSize; y++)
				{
					for (int x = 0; x < _gridSize; x++)
					{
						int sx = x * stepX + stepX / 2;
						int sy = y * stepY + stepY / 2;
						int index = sy * textureWidth + sx;
						// A sample counts as clean once its accumulated alpha exceeds 0.9. Mask
						// pixels start at 0.1.
						if (_dirtPixels[index].a > 0.9f)
						{
							cleanCount++;
						}
					}
				}
				return (float)cleanCount / (_gridSize * _gridSize);
			}
		}
		
		
		protected void Awake( )
		{
			CreateMaskTexture();
		}
		
		protected override void OnTouchDown()
		{
			if (_started || _state != State.Stay) 
			{
				return;
			}
			
			if (_audioSource)
			{
				_audioSource.Play();
			}
			
			_draging = true;
		}		
		
		protected override void OnTouchUp()
		{
			if (_audioSource)
			{
				_audioSource.Stop();
			}
			_draging = false;
		}

		protected override void DoUpdate( )
		{
			if (!_draging)
			{
				return;
			}

			var pos = TouchPosition();
			
			// Drawing only after the touch moves more than 0.05 world units avoids stamping the
			// same spot every frame.
			if ((pos - _lastTouchPosition).magnitude > 0.05f)
			{
				DrawRag(pos);
				_lastTouchPosition = pos;
			}
			
			// Once the fade begins, _state leaves Stay, so the finish coroutine starts only once.
			if (_state != State.Stay)
				return;
			
			if (_clearPercent >= _clearThreshold)
			{
				StartCoroutine(Finish());
			}
		}

		private void DrawRag(Vector3 ragPos)
		{
			if (!ValidData)
				return;
			
			var dirtSprite = _dirtRenderer.sprite;
			var localPos = _dirtRenderer.transform.InverseTransformPoint(ragPos);
			float ppu = _dirtRenderer.sprite.pixelsPerUnit;
			Vector3 dirtPivot = _dirtRenderer.sprite.pivot;
			Vector3 ragPivot = _ragRenderer.sprite.pivot;
			
			int dirtW = (int)dirtSprite.rect.width;
			int dirtH = (int)dirtSprite.rect.height;
			
			// Converts the touch into dirt-sprite pixel coordinates by multiplying local units by
			// pixels per unit and shifting by the sprite pivot. The rag pivot is subtracted below
			// so the rag sits on the touch at its pivot.
			Vector3 ragPixelPos = localPos * ppu + dirtPivot;
			
			int rw = (int)_ragRenderer.sprite.rect.width;
			
			int row = -1; // Ряд пикселей на тряпке в текстуре. Нумерация по Y.
			bool hasChanges = false;
			
			// Walks the rag pixels in order, taking the column from the index and advancing the
			// row each time the column wraps to 0. For example, with rw 32, index 33 is row 1,
			// column 1.
			for (int i = 0; i < _ragPixels.Length; i++)
			{
				int x = i % rw; // Столбец пикселей на тряпке. Нумерация по X.
				if (x == 0)
				{
					row++;
				}
				
				int px = (int)ragPixelPos.x + x - (int)ragPivot.x;
				int py = (int)ragPixelPos.y + row - (int)ragPivot.y;
				
				if (px < 0 || py < 0 || px >= dirtW || py >= dirtH)
				{	// Некоторые пиксели тряпки могут вылезти за пределы области действия
					continue;
				}
				
				Color rag = _ragPixels[i];
				int j = py * dirtW + px;

				// Alpha accumulates with every pass, so repeated strokes over a pixel make it
				// cleaner step by step.
				_dirtPixels[j].a += rag.a;
				
				hasChanges = true;
			}
			
			if (hasChanges)
			{
				_dirtTexture.SetPixels(_dirtPixels);
				_dirtTexture.Apply();
				_dirtRenderer.material.SetTexture("_MaskTex", _dirtTexture);
				
				_clearPercent = CleanPercent;
			}
		}
		
		private void CreateMaskTexture()
		{
			if (!ValidData)
				return;

			var sprite = _dirtRenderer.sprite;
			var rect = sprite.rect;
			
			_dirtTexture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
			_dirtPixels = _dirtTexture.GetPixels();
			for (int i = 0; i < _dirtPixels.Length; i++)
			{
				// Every mask pixel starts at alpha 0.1, below the 0.9 mark that CleanPercent
				// counts as clean.
				_dirtPixels[i] = new Color(0, 0, 0, 0.1f);
			}
			_dirtTexture.SetPixels(_dirtPixels);
			_dirtTexture.Apply();
			_dirtRenderer.material.SetTexture("_MaskTex", _dirtTexture);
			
			// Rag alpha is read once here and reused as the brush for every stroke.
			_ragPixels = _ragRenderer.sprite.texture.GetPixels(0);
		}
		
		private IEnumerator Finish()
		{
			_state = State.WaitForFinish;
			
			// Waits half a second, then lowers the dirt colour's alpha linearly from 1 toward 0
			// over one second before stopping the sound and starting the actions.
			yield return new WaitForSeconds(0.5f);
			
			float attenuationTime = 1f;
			float timeLeft = attenuationTime;
			
			while (timeLeft > 0)
			{
				yield return new WaitForEndOfFrame();

				float alpha = timeLeft/attenuationTime;
				_dirtRenderer.material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
				
				timeLeft -= Time.deltaTime;
			}
			
			if (_audioSource)
			{
				_audioSource.Stop();
			}
			
			StartActions();
		}

		private enum State
		{
			Stay,
			WaitForFinish
		}
	}
}

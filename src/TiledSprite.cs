/*
 * Every frame, also in edit mode, sets the shared material's texture tiling to the world scale on
 * the chosen axes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TiledSprite : MonoBehaviour
{
  private Renderer _renderer;
  [SerializeField] private bool _tileX = true;
  [SerializeField] private bool _tileY = true;

  private void Awake()
  {
    _renderer = GetComponent<Renderer>();
  }

  private void Update()
  {
    Vector2 textureScale = _renderer.sharedMaterial.mainTextureScale;

    float xTiling = _tileX
      ? (transform.lossyScale.x)
      : textureScale.x;
    float yTiling = _tileY
      ? (transform.lossyScale.y)
      : textureScale.y;

    // Writes the shared material, so every renderer using it gets this tiling.
    _renderer.sharedMaterial.mainTextureScale = new Vector2(xTiling, yTiling);
  }
}

/*
 * Keeps every Renderer on this GameObject on one sorting layer and order: GatherRenderers collects
 * them and reads the layer from the first one, and OnEnable, which also runs in the editor,
 * reapplies that layer with the stored order.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class RendererLayer: MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    private int _curOrder;
    [SerializeField]
    [ReadOnly]
    private List<Renderer> _renderers = new List<Renderer>();

    [SerializeField]
    [HideInInspector]
    private string _curLayer = string.Empty;

    public List<Renderer> Renderers
    {
        get { return _renderers; }
    }

    /// <summary>
    /// Rebuilds the list from scratch, so removed renderers drop out; with no renderers the list
    /// stays empty and the previous layer name is returned unchanged.
    /// </summary>
    public string GatherRenderers()
    {
        _renderers.Clear();

        Renderer[] renderers = this.gameObject.GetComponents<Renderer>();
        if ( renderers.Length > 0 )
        {
            _renderers.AddRange( renderers );
            _curLayer = renderers[0].sortingLayerName;
        }

        return _curLayer;
    }

    public void UpdateLayer( string layer,int order )
    {
        for ( int i = 0; i < _renderers.Count; i++ )
        {
            _renderers[i].sortingLayerName = layer;
            _renderers[i].sortingOrder = order;
        }
    }

    public void UpdateLayerOrder(int order)
    {
        for (int i = 0; i < _renderers.Count; i++)
        {
            _renderers[i].sortingOrder = order;
        }
    }

    private void OnEnable()
	{
        GatherRenderers();
        UpdateLayer( _curLayer,_curOrder );
	}

    // Update is called once per frame
    private void Update()
    {
	    
    }
	
}

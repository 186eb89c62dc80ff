/*
 * Stores a two-axis scale factor that defaults to one on both axes.
 */
using UnityEngine;

public class PuzzleItem : MonoBehaviour
{
    public Vector2 scaleKoef = new Vector2(1, 1);

    void OnEnable()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}

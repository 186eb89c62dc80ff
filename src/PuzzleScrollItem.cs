/*
 * Represents one puzzle thumbnail in a scroll list. Its lock, current and random flags are not
 * stored in fields; they are the active state of three marker child objects, so reading a flag
 * reads whether its marker is visible. InitPuzzle sets the sprite and hides all markers, and the
 * flags are then set one at a time. A click passes the item itself to subscribers, which can read
 * PuzzleIndex to learn which puzzle was picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleScrollItem : MonoBehaviour
{
    [SerializeField]
    private Image _puzzle;

    [SerializeField]
    private Transform _lock;

    [SerializeField]
    private Transform _current;

    [SerializeField]
    private Transform _random;

    private int _puzzleIndex;

    public event System.Action<PuzzleScrollItem> OnItemClick;

    public void ClearDelegates()
    {
        // Drops every subscriber at once, so a reused item does not call handlers left over from
        // an earlier owner.
        OnItemClick = null;
    }

    public bool Current
    {
        get { return _current.gameObject.activeSelf; }
        set { _current.gameObject.SetActive(value); }
    }

    public bool Random
    {
        get { return _random.gameObject.activeSelf; }
    }

    public bool Locked
    {
        get { return _lock.gameObject.activeSelf; }
    }

    public int PuzzleIndex
    {
        get { return _puzzleIndex; }
        set { _puzzleIndex = value; }
    }

    //---
    public void InitPuzzle(Sprite sprite)
    {
        // Resets the item to a shown, unlocked, unmarked state. Set the lock or current flag only
        // after this call, or it clears them.
        _puzzle.sprite = sprite;

        _puzzle.gameObject.SetActive(true);
        _lock.gameObject.SetActive(false);
        _random.gameObject.SetActive(false);
        _current.gameObject.SetActive(false);
    }

    //---
    public void SetLocked(bool locked)
    {
        _lock.gameObject.SetActive(locked);
    }

    //---
    public void SetLock()
    {
        _lock.gameObject.SetActive(true);
    }

    //---
    public void OnClick()
    {
        if (OnItemClick != null) OnItemClick(this);
    }
}

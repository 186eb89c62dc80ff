/*
 * Forwards open and back requests to the owning window and toggles its own GameObject when shown
 * or hidden.
 */
using UnityEngine;

namespace galnovex
{
  public class PopupPage : MonoBehaviour
  {
    private PopupWindow _parent;

    public virtual void Open()
    {
      _parent.OpenPage(this);
    }

    public virtual void OpenNew()
    {
      _parent.OpenInitialPage(this);
    }

    public virtual void GoBack()
    {
      _parent.GoBack();
    }

    public virtual void Show(bool isNew)
    {
      gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
      gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before Open, OpenNew, GoBack or IsOpened, which all use _parent.
    /// </summary>
    public void SetParentWindow(PopupWindow parent)
    {
      _parent = parent;
    }

    public bool IsOpened
    {
      get { return _parent.CurrentPage == this; }
    }
  }
}

// Stand-in for the engine's UI and event system components, as state only (no layout, no drawing, no UI
// raycaster): Text, Image, Toggle, ScrollRect; EventSystem, PointerEventData and the drag handler interfaces.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
		public Color color { get; set; } = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn { get; set; }
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content { get; set; }
		public Vector2 normalizedPosition { get; set; }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }

		private void OnEnable() { current = this; }

		private void OnDisable() { if (current == this) current = null; }

		// There is no UI raycaster here: no pointer is ever over a UI object.
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

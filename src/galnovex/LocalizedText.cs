using UnityEngine;
using UnityEngine.UI;

namespace galnovex
{
	// Shows the text of its key, in the current language, in the Text beside it.
	public class LocalizedText : MonoBehaviour
	{
		[SerializeField] private string _key;

		private void OnEnable()
		{
			UpdateText();
		}

		public void UpdateText()
		{
			GetComponent<Text>().text = Game.Localization.Localize(_key);
		}
	}
}

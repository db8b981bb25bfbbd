// Small working replacement for the TextLocalization library's label component: sets the UILabel
// on its GameObject to the text of its key, on Start, on OnEnable and on the "UpdateLocalized"
// message.
using UnityEngine;

namespace TextLocalization
{
	public class LocalizedLabel : MonoBehaviour
	{
		public string key;

		// Setting the key shows its text at once.
		public string Text {
			get { return key; }
			set { key = value; Localize(); }
		}

		void Start() { Localize(); }
		void OnEnable() { Localize(); }
		void UpdateLocalized() { Localize(); }

		void Localize() {
			UILabel label = GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(key)) label.text = Language.text(key);
		}
	}
}

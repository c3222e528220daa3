// Stand-in for Unity's UI components and the pointer-click interface of its event system.
namespace UnityEngine.UI {
	public class Slider : Behaviour {
		float current;

		/// <summary>
		/// Kept within 0..1.
		/// </summary>
		public float value {
			get { return current; }
			set { current = Mathf.Clamp01 (value); }
		}
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color (1f, 1f, 1f, 1f);
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
	}

	public interface IPointerClickHandler {
		void OnPointerClick (PointerEventData eventData);
	}
}

// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events), not Unity's own: the
// widgets keep their data and raise their events; nothing draws them, the host's dump shows them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = string.Empty;
		public Color color = Color.white;
		internal override string Describe() { return "text \"" + text + "\"" + (color.Equals(Color.white) ? "" : " " + color); }
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Vector2 size = new Vector2(100, 100);

		public void SetNativeSize() {
			if (sprite != null) size = new Vector2(sprite.rect.width, sprite.rect.height);
		}

		internal override string Describe() {
			return sprite == null ? null : "image " + size.x + "x" + size.y + " sprite " + sprite.name + " " + sprite.rect.width + "x" + sprite.rect.height;
		}
	}

	public class RawImage : MonoBehaviour {
		public Texture texture;
		internal override string Describe() { return texture == null ? null : "texture " + texture.name; }
	}

	public class InputField : MonoBehaviour {
		public enum ContentType { Standard, Password }
		public class SubmitEvent : UnityEvent<string> { }

		public string text = string.Empty;
		public ContentType contentType;
		public SubmitEvent onEndEdit = new SubmitEvent();

		internal override string Describe() {
			return "field \"" + (contentType == ContentType.Password ? new string('*', text.Length) : text) + "\"";
		}
	}

	public class Slider : MonoBehaviour {
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		// A new bound clamps the value again.
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }

		// Clamped to the range; a change raises onValueChanged.
		public float value {
			get { return m_Value; }
			set {
				// This stub has no wholeNumbers option, so the value is never rounded; Unity's
				// Slider rounds it when wholeNumbers is set.
				float v = value < minValue ? minValue : value > maxValue ? maxValue : value;
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}

		internal override string Describe() { return "slider " + m_Value + " [" + minValue + ".." + maxValue + "]"; }
	}

	public class Toggle : MonoBehaviour {
		public bool isOn;
		internal override string Describe() { return "toggle " + (isOn ? "on" : "off"); }
	}
}

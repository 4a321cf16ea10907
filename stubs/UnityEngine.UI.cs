// Stand-in for Unity's UI (UnityEngine.UI), event system and events, not a rebuild of them: texts,
// images, buttons and toggles that draw nothing; the host clicks them by calling OnPointerClick.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void Invoke () { calls.ForEach (c => c ()); }
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) { calls.Add (call); }
		public void Invoke (T0 arg0) { calls.ForEach (c => c (arg0)); }
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	/// <summary>No pointer is ever over the UI here.</summary>
	public class EventSystem {
		public static EventSystem current = new EventSystem ();
		public bool IsPointerOverGameObject (int pointerId) { return false; }
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic { }

	public class Selectable : Behaviour {
		public bool interactable = true;
		/// <summary>As in Unity, an inactive or non-interactable control ignores clicks.</summary>
		protected bool Clickable () { return enabled && interactable && gameObject.activeInHierarchy; }
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent ();
		public void OnPointerClick (PointerEventData eventData) { if (Clickable ()) onClick.Invoke (); }
	}

	public class Toggle : Selectable {
		bool value;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();

		/// <summary>Setting a new value calls the onValueChanged listeners.</summary>
		public bool isOn {
			get { return value; }
			set { if (this.value != value) { this.value = value; onValueChanged.Invoke (value); } }
		}

		public void OnPointerClick (PointerEventData eventData) { if (Clickable ()) isOn = !isOn; }
	}
}

// Stands in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems
// and the canvas parts of UnityEngine) as plain state; it is not the engine and draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		// The anchors are taken to sit at the pivot, so this is the local position in the plane
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// Bottom left, top left, top right, bottom right, unscaled and unrotated
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			var P = position;
			float Left = P.x - pivot.x * sizeDelta.x, Bottom = P.y - pivot.y * sizeDelta.y;
			fourCornersArray[0] = new Vector3(Left, Bottom, P.z);
			fourCornersArray[1] = new Vector3(Left, Bottom + sizeDelta.y, P.z);
			fourCornersArray[2] = new Vector3(Left + sizeDelta.x, Bottom + sizeDelta.y, P.z);
			fourCornersArray[3] = new Vector3(Left + sizeDelta.x, Bottom, P.z);
		}
	}

	public sealed class Canvas : Behaviour
	{
		public float scaleFactor = 1;
	}

	public sealed class CanvasGroup : Component
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { Listeners.Add(call); }
		public void Invoke() { foreach (var L in Listeners.ToArray()) L(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public FontStyle fontStyle;

		// An estimate: half the font size for each character
		public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		public Image image
		{
			get { return (targetGraphic ?? GetComponent<Image>()) as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}
}

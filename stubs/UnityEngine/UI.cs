// Stands in for Unity's UnityEngine.UI (engine stand-in; no Unity here; nothing is drawn)
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform => transform as RectTransform ?? GetComponent<RectTransform>();
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		public float fillAmount = 1;
		public bool preserveAspect;
		/// <summary>Sizes the rect to the sprite's pixel size.</summary>
		public void SetNativeSize()
		{
			var rt = rectTransform;
			if (sprite != null && rt != null) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] protected bool m_IsOn = true;
		public ToggleGroup group;
		/// <summary>Setting a different value raises onValueChanged; in a group, turning on turns the others off, and the last one on stays on unless the group allows switching off.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value || !value && group != null && !group.allowSwitchOff && !Array.Exists(group.Members(), t => t != this && t.m_IsOn)) return;
				m_IsOn = value;
				if (value && group != null) foreach (var t in group.Members()) if (t != this) t.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>The active toggles whose group it is.</summary>
	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
		internal Toggle[] Members() => Array.FindAll(FindObjectsOfType<Toggle>(), t => t.group == this);
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		[SerializeField] protected float m_Value;
		public float size = 0.2f;
		/// <summary>Clamped to 0..1; a change raises onValueChanged.</summary>
		public float value
		{
			get { return m_Value; }
			set { value = Mathf.Clamp01(value); if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
		}
	}

	/// <summary>
	/// While enabled, places its active children in LateUpdate (and when enabled): child i goes to column
	/// i % columns, row i / columns, from the group rect's top-left corner going right and down, with
	/// padding left/top; each child's sizeDelta becomes cellSize and its pivot sits in the cell (centre by default).
	/// </summary>
	public class GridLayoutGroup : MonoBehaviour
	{
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
		public Constraint constraint;
		public int constraintCount = 2;
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;
		public RectOffset padding = new RectOffset();

		void OnEnable() => Layout();
		void LateUpdate() => Layout();

		void Layout()
		{
			var t = transform;
			var rt = t as RectTransform ?? GetComponent<RectTransform>();
			var r = rt != null ? rt.rect : new Rect();
			int n = 0;
			for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) n++;
			int cols = constraint == Constraint.FixedColumnCount ? constraintCount
				: constraint == Constraint.FixedRowCount ? (n + constraintCount - 1) / Math.Max(constraintCount, 1)
				: (int)((r.width - padding.left - padding.right + spacing.x) / (cellSize.x + spacing.x));
			cols = Math.Max(cols, 1);
			int k = 0;
			for (int i = 0; i < t.childCount; i++)
			{
				var c = t.GetChild(i);
				if (!c.gameObject.activeSelf) continue;
				var crt = c as RectTransform ?? c.GetComponent<RectTransform>();
				var pivot = crt != null ? crt.pivot : new Vector2(0.5f, 0.5f);
				if (crt != null) crt.sizeDelta = cellSize;
				int col = k % cols, row = k / cols;
				k++;
				c.localPosition = new Vector3(
					r.xMin + padding.left + col * (cellSize.x + spacing.x) + cellSize.x * pivot.x,
					r.yMax - padding.top - row * (cellSize.y + spacing.y) - cellSize.y * (1 - pivot.y),
					c.localPosition.z);
			}
		}
	}
}

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}
}

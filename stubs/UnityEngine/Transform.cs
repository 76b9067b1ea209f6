// Stands in for Unity's Transform and RectTransform (engine stand-in; no Unity here)
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keeps the local position, rotation and scale; world values are computed through the parents.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		internal Transform() { }

		// Unity normalizes a rotation it is given; a zero quaternion becomes identity.
		static Quaternion Normalized(Quaternion q)
		{
			float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n < 1e-6f ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = Normalized(value); }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => m_Parent == null ? lp : m_Parent.TransformPoint(lp);
			set => lp = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_Parent == null ? lr : m_Parent.rotation * lr;
			set => lr = Normalized(m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value);
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_Parent == null ? ls : Vector3.Scale(m_Parent.lossyScale, ls);

		public Transform parent { get => m_Parent; set => SetParent(value); }
		public Transform root => m_Parent == null ? this : m_Parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public bool IsChildOf(Transform parent)
		{
			for (var t = this; t != null; t = t.m_Parent) if (t == parent) return true;
			return false;
		}

		public void SetAsLastSibling()
		{
			if (m_Parent == null) return;
			m_Parent.children.Remove(this);
			m_Parent.children.Add(this);
		}

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent)) return;
			for (var x = parent; x != null; x = x.m_Parent) if (x == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Link(parent);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = parent == null ? Vector3.one : parent.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Host.RefreshTree(m_GameObject);
		}

		// Re-links without keeping world values and without messages.
		internal void Link(Transform parent)
		{
			m_Parent?.children.Remove(this);
			m_Parent = parent;
			parent?.children.Add(this);
		}

		internal void CopyFrom(Transform s)
		{
			lp = s.lp; lr = s.lr; ls = s.ls;
			if (this is RectTransform r && s is RectTransform o)
			{
				r.sizeDelta = o.sizeDelta; r.anchorMin = o.anchorMin; r.anchorMax = o.anchorMax; r.pivot = o.pivot;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lp + lr * Vector3.Scale(ls, p);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(lr) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
		public void Translate(Vector3 translation) => position += rotation * translation;

		/// <summary>A child by path ("A/B"), inactive ones too.</summary>
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	/// <summary>anchoredPosition is the local x,y; rect comes from sizeDelta and pivot.</summary>
	public class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector2 sizeDelta { get; set; }
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// anchorMin and anchorMax play no part here. In Unity, anchors that are apart add the
		/// parent's size between them to sizeDelta, and this rect leaves that out.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}
}

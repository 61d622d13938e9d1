// Stand-in for the Unity engine's Transform and RectTransform, written from the game's calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform m_Parent;
		private Vector3 m_LocalPosition;
		private Quaternion m_LocalRotation = Quaternion.identity;
		private Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return this.m_Parent; }
			set { this.SetParent(value, true); }
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}

		public void SetParent(Transform p)
		{
			this.SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, this.m_Parent))
			{
				return;
			}
			if (p != null && (p == this || p.IsChildOf(this)))
			{
				Debug.LogError("SetParent: cannot parent " + this.name + " under its own child");
				return;
			}
			bool wasActive = this.gameObject.activeInHierarchy;
			Vector3 wp = this.position;
			Quaternion wr = this.rotation;
			Vector3 ws = this.lossyScale;
			this.SetParentRaw(p);
			if (worldPositionStays)
			{
				this.position = wp;
				this.rotation = wr;
				this.localScale = p == null ? ws : Transform.Div(ws, p.lossyScale);
			}
			bool nowActive = this.gameObject.activeInHierarchy;
			if (wasActive != nowActive)
			{
				this.gameObject.PropagateActive(nowActive);
			}
		}

		internal void SetParentRaw(Transform p)
		{
			this.m_Parent?.children.Remove(this);
			this.m_Parent = p;
			p?.children.Add(this);
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
			{
				if (ReferenceEquals(t, p))
				{
					return true;
				}
			}
			return false;
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// <summary>
		/// A root transform here always reports index 0 and ignores SetSiblingIndex. Unity orders
		/// root objects within their scene, so roots there have real, changeable indices.
		/// </summary>
		public int GetSiblingIndex()
		{
			return this.m_Parent == null ? 0 : this.m_Parent.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (this.m_Parent == null)
			{
				return;
			}
			List<Transform> list = this.m_Parent.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public Vector3 localPosition
		{
			get { return this.m_LocalPosition; }
			set { this.m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return this.m_LocalRotation; }
			set { this.m_LocalRotation = value.normalized; }
		}

		public Vector3 localScale
		{
			get { return this.m_LocalScale; }
			set { this.m_LocalScale = value; }
		}

		public Vector3 position
		{
			get { return this.m_Parent == null ? this.m_LocalPosition : this.m_Parent.TransformPoint(this.m_LocalPosition); }
			set { this.m_LocalPosition = this.m_Parent == null ? value : this.m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return this.m_Parent == null ? this.m_LocalRotation : this.m_Parent.rotation * this.m_LocalRotation; }
			set { this.localRotation = this.m_Parent == null ? value : Quaternion.Inverse(this.m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return this.m_LocalRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return this.m_Parent == null ? this.m_LocalScale : Vector3.Scale(this.m_Parent.lossyScale, this.m_LocalScale); }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
			set { this.rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = this.m_LocalPosition + this.m_LocalRotation * Vector3.Scale(this.m_LocalScale, p);
			return this.m_Parent == null ? v : this.m_Parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = this.m_Parent == null ? p : this.m_Parent.InverseTransformPoint(p);
			return Transform.Div(Quaternion.Inverse(this.m_LocalRotation) * (v - this.m_LocalPosition), this.m_LocalScale);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				this.localRotation = this.m_LocalRotation * q;
			}
			else
			{
				this.rotation = q * this.rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		private static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	public sealed class RectTransform : Transform
	{
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		/// <summary>
		/// Only the stored value is kept, and there are no anchors or pivot. The rect is therefore
		/// always sizeDelta across. In Unity, sizeDelta equals the rect size only when the anchors
		/// meet, and otherwise it is added to the span between the anchors.
		/// </summary>
		public Vector2 sizeDelta
		{
			get { return this.m_SizeDelta; }
			set { this.m_SizeDelta = value; }
		}
	}
}

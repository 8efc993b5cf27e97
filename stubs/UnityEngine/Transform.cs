// The engine's stand-in: Transform, the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public bool hasChanged { get; set; }
		// Counts the changes to this transform's place in its parent, so that what is measured
		// from its world place (a collider's bounds) is measured again only after a change.
		internal int version;
		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; hasChanged = true; version++; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; hasChanged = true; version++; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; hasChanged = true; version++; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (gameObject.activeInHierarchy != wasActive)
				gameObject.ActiveChanged(!wasActive);
		}

		internal void SetParentRaw(Transform p)
		{
			if (_parent != null)
			{
				gameObject.sceneOf = gameObject.scene;
				_parent.children.Remove(this);
			}
			_parent = p;
			if (p != null)
				p.children.Add(this);
			hasChanged = true;
			version++;
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? inParent : _parent.TransformPoint(inParent);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public Vector3 TransformVector(Vector3 vector) { return TransformPoint(vector) - TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 vector) { return InverseTransformPoint(vector) - InverseTransformPoint(Vector3.zero); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo) { position += relativeTo == null ? translation : relativeTo.TransformDirection(translation); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				localRotation = _localRotation * q;
			else
				rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
			else
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t._parent)
				if (t == p)
					return true;
			return false;
		}
		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.SetParent(null, true);
		}
		List<Transform> Siblings() { return _parent != null ? _parent.children : null; }
		/// <summary>
		/// A root transform gives 0 here and SetSiblingIndex leaves it in place; Unity orders root
		/// transforms within their scene.
		/// </summary>
		public int GetSiblingIndex() { List<Transform> s = Siblings(); return s == null ? 0 : s.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			List<Transform> s = Siblings();
			if (s == null)
				return;
			s.Remove(this);
			s.Insert(Mathf.Clamp(index, 0, s.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	public enum Space
	{
		World,
		Self
	}
}

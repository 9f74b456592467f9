// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Transform parent { get { return _parent; } }

		Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition); }
			set
			{
				if (_parent == null) { _localPosition = value; return; }
				Vector3 local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
				_localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public void Rotate(float x, float y, float z) { _localRotation = _localRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		/// <summary>By default the world position, rotation and scale stay as they were.</summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null) _parent._children.Remove(this);
			_parent = newParent;
			if (_parent != null) _parent._children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				_localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(_children).GetEnumerator(); }

		/// <summary>Moves the place of another transform in the tree to this one (when a RectTransform replaces a Transform).</summary>
		internal void takeOver(Transform old)
		{
			_localPosition = old._localPosition;
			_localRotation = old._localRotation;
			_localScale = old._localScale;
			_children = old._children;
			foreach (Transform child in _children) child._parent = this;
			_parent = old._parent;
			if (_parent != null) _parent._children[_parent._children.IndexOf(old)] = this;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		/// <summary>Bottom-left, top-left, top-right, bottom-right, relative to the pivot.</summary>
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			// Corners come from sizeDelta and pivot alone, as this stub has no anchors; in Unity
			// the rect also grows by the anchor spread times the parent's size.
			float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y;
			float x1 = x0 + sizeDelta.x, y1 = y0 + sizeDelta.y;
			fourCornersArray[0] = new Vector3(x0, y0, 0f);
			fourCornersArray[1] = new Vector3(x0, y1, 0f);
			fourCornersArray[2] = new Vector3(x1, y1, 0f);
			fourCornersArray[3] = new Vector3(x1, y0, 0f);
		}
	}
}

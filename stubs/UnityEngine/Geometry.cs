// The engine's stand-in: Rect, Bounds, Ray and Plane.
using System;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		float _x, _y, _width, _height;

		public Rect(float x, float y, float width, float height) { _x = x; _y = y; _width = width; _height = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

		public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }
		public float x { get { return _x; } set { _x = value; } }
		public float y { get { return _y; } set { _y = value; } }
		public float width { get { return _width; } set { _width = value; } }
		public float height { get { return _height; } set { _height = value; } }
		public float xMin { get { return _x; } set { float max = xMax; _x = value; _width = max - _x; } }
		public float yMin { get { return _y; } set { float max = yMax; _y = value; _height = max - _y; } }
		public float xMax { get { return _x + _width; } set { _width = value - _x; } }
		public float yMax { get { return _y + _height; } set { _height = value - _y; } }
		public Vector2 position { get { return new Vector2(_x, _y); } set { _x = value.x; _y = value.y; } }
		public Vector2 size { get { return new Vector2(_width, _height); } set { _width = value.x; _height = value.y; } }
		public Vector2 center { get { return new Vector2(_x + _width / 2f, _y + _height / 2f); } set { _x = value.x - _width / 2f; _y = value.y - _height / 2f; } }
		/// <summary>
		/// min and max have no setters in this stub, unlike Unity's Rect, where setting them moves
		/// xMin and yMin, or xMax and yMax.
		/// </summary>
		public Vector2 min { get { return new Vector2(xMin, yMin); } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } }

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) { return new Rect(xmin, ymin, xmax - xmin, ymax - ymin); }

		public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
		public bool Contains(Vector3 point) { return Contains((Vector2)point); }
		public bool Overlaps(Rect other) { return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax; }

		public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
		public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }
		public bool Equals(Rect other) { return _x == other._x && _y == other._y && _width == other._width && _height == other._height; }
		public override bool Equals(object other) { return other is Rect r && Equals(r); }
		public override int GetHashCode() { return _x.GetHashCode() ^ _width.GetHashCode() << 2 ^ _y.GetHashCode() >> 2 ^ _height.GetHashCode() >> 1; }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height); }
	}

	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 _center, _extents;

		public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }

		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
		public Vector3 extents { get { return _extents; } set { _extents = value; } }
		public Vector3 min { get { return _center - _extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return _center + _extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max) { _extents = (max - min) * 0.5f; _center = min + _extents; }
		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
		public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }
		public void Expand(float amount) { _extents += new Vector3(amount, amount, amount) * 0.5f; }
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}
		public Vector3 ClosestPoint(Vector3 point) { return Vector3.Max(min, Vector3.Min(max, point)); }
		public float SqrDistance(Vector3 point) { return (ClosestPoint(point) - point).sqrMagnitude; }

		public static bool operator ==(Bounds a, Bounds b) { return a._center == b._center && a._extents == b._extents; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
		public bool Equals(Bounds other) { return _center.Equals(other._center) && _extents.Equals(other._extents); }
		public override bool Equals(object other) { return other is Bounds b && Equals(b); }
		public override int GetHashCode() { return _center.GetHashCode() ^ _extents.GetHashCode() << 2; }
		public override string ToString() { return "Center: " + _center + ", Extents: " + _extents; }
	}

	public struct Ray
	{
		Vector3 _origin, _direction;

		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return _origin + _direction * distance; }
		public override string ToString() { return "Origin: " + _origin + ", Dir: " + _direction; }
	}
}

// Stand-in for the Unity engine: 2D rectangle (x, y is the minimum corner).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Rect source)
        {
            x = source.x;
            y = source.y;
            width = source.width;
            height = source.height;
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
            set { width = value.x; height = value.y; }
        }

        public Vector2 center
        {
            get { return new Vector2(x + width / 2f, y + height / 2f); }
            set { x = value.x - width / 2f; y = value.y - height / 2f; }
        }

        public Vector2 min
        {
            get { return new Vector2(xMin, yMin); }
            set { xMin = value.x; yMin = value.y; }
        }

        public Vector2 max
        {
            get { return new Vector2(xMax, yMax); }
            set { xMax = value.x; yMax = value.y; }
        }

        /// <summary>Setting it keeps xMax where it is.</summary>
        public float xMin
        {
            get { return Math.Min(x, x + width); }
            set { float oldMax = xMax; x = value; width = oldMax - x; }
        }

        /// <summary>Setting it keeps yMax where it is.</summary>
        public float yMin
        {
            get { return Math.Min(y, y + height); }
            set { float oldMax = yMax; y = value; height = oldMax - y; }
        }

        public float xMax
        {
            get { return Math.Max(x, x + width); }
            set { width = value - x; }
        }

        public float yMax
        {
            get { return Math.Max(y, y + height); }
            set { height = value - y; }
        }

        /// <summary>
        /// This compares each field with ==, so a Rect that holds NaN is not equal to itself.
        /// Unity's Rect.Equals uses float.Equals, which counts NaN as equal to NaN. Unity also has
        /// a == operator that compares with ==, and this stub does not define it.
        /// </summary>
        public bool Equals(Rect other) { return x == other.x && y == other.y && width == other.width && height == other.height; }
        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }

        public override string ToString()
        {
            return "(x:" + x.ToString("F2", CultureInfo.InvariantCulture)
                + ", y:" + y.ToString("F2", CultureInfo.InvariantCulture)
                + ", width:" + width.ToString("F2", CultureInfo.InvariantCulture)
                + ", height:" + height.ToString("F2", CultureInfo.InvariantCulture) + ")";
        }
    }
}

// A plain stand-in for the Unity engine's vector and angle types, not the engine: only the members
// that src/ and the example call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        /// <summary>Makes the length 1; a zero vector stays zero.</summary>
        public void Normalize()
        {
            var length = (float)Math.Sqrt(x * x + y * y + z * z);
            if (length > 0) { x /= length; y /= length; z /= length; }
        }
    }

    /// <summary>Keeps the Euler angles it is made from, each in 0 to 360 as the engine reads them back;
    /// it does no rotation maths.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; private set; }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        private static float Wrap(float degrees)
        {
            return (degrees % 360 + 360) % 360;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }
    }
}

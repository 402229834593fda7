// Stand-in for the Unity engine (see README.md): vectors, colours, gradients and curves, with only
// the members that the game and its host call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => Mathf.Format(x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator *(float d, Vector3 v) => v * d;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => Mathf.Format(x, y, z);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Vector4 zero => new Vector4(0, 0, 0, 0);
        public static Vector4 one => new Vector4(1, 1, 1, 1);
        public static Vector4 operator *(Vector4 v, float d) => new Vector4(v.x * d, v.y * d, v.z * d, v.w * d);
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
        /// <summary>
        /// Prints four numbers with two decimals, such as (1.00, 0.40, 0.10, 1.00), unlike Unity,
        /// whose Color prints as RGBA(...) with three decimals.
        /// </summary>
        public override string ToString() => Mathf.Format(r, g, b, a);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Abs(float f) => Math.Abs(f);

        internal static string Format(params float[] values) =>
            "(" + string.Join(", ", Array.ConvertAll(values, v => v.ToString("F2", CultureInfo.InvariantCulture))) + ")";

        /// <summary>Interpolates linearly between keys sorted by time, holding the end values outside them.</summary>
        internal static float Sample(float[] times, float[] values, float time)
        {
            float value = values[0];
            for (int i = 1; i < times.Length; i++)
                if (time > times[i - 1])
                    value = Lerp(values[i - 1], values[i], (time - times[i - 1]) / (times[i] - times[i - 1]));
            return value;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }

    public class Gradient
    {
        GradientColorKey[] colorKeys = { new GradientColorKey { color = Color.white } };
        GradientAlphaKey[] alphaKeys = { new GradientAlphaKey { alpha = 1 } };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            float[] times = Array.ConvertAll(colorKeys, k => k.time);
            return new Color(
                Mathf.Sample(times, Array.ConvertAll(colorKeys, k => k.color.r), time),
                Mathf.Sample(times, Array.ConvertAll(colorKeys, k => k.color.g), time),
                Mathf.Sample(times, Array.ConvertAll(colorKeys, k => k.color.b), time),
                Mathf.Sample(Array.ConvertAll(alphaKeys, k => k.time), Array.ConvertAll(alphaKeys, k => k.alpha), time));
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Linear between its keys; the engine's own tangents are not kept.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public float Evaluate(float time) =>
            Mathf.Sample(Array.ConvertAll(keys, k => k.time), Array.ConvertAll(keys, k => k.value), time);
    }
}

// Stand-in for the engine's math types: only what the scripts call, handing on to System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x;
    public float y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0f, 0f);
  }

  public struct Vector3
  {
    public float x;
    public float y;
    public float z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    internal N.Vector3 n => new N.Vector3(this.x, this.y, this.z);
    internal static Vector3 from(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public float magnitude => this.n.Length();
    public Vector3 normalized => this.magnitude > 1e-5f ? this / this.magnitude : zero;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 operator +(Vector3 a, Vector3 b) => from(a.n + b.n);
    public static Vector3 operator -(Vector3 a, Vector3 b) => from(a.n - b.n);
    public static Vector3 operator *(Vector3 a, float f) => from(a.n * f);
    public static Vector3 operator *(float f, Vector3 a) => from(a.n * f);
    public static Vector3 operator /(Vector3 a, float f) => from(a.n / f);
    // Equal within a small tolerance, as the engine compares them.
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object other) => other is Vector3 v && this == v;
    public override int GetHashCode() => this.n.GetHashCode();
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", this.x, this.y, this.z);
  }

  public struct Vector4
  {
    public float x;
    public float y;
    public float z;
    public float w;
    public Vector4(float x, float y, float z) : this(x, y, z, 0f) { }
    public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static implicit operator Vector3(Vector4 v) => new Vector3(v.x, v.y, v.z);
  }

  public struct Matrix4x4
  {
    // Kept in System.Numerics' row-vector form, so a point goes on the left.
    internal N.Matrix4x4 m;

    public static Vector4 operator *(Matrix4x4 a, Vector4 v)
    {
      N.Vector4 r = N.Vector4.Transform(new N.Vector4(v.x, v.y, v.z, v.w), a.m);
      return new Vector4(r.X, r.Y, r.Z, r.W);
    }
  }

  public struct Quaternion
  {
    internal N.Quaternion q;
    internal Quaternion(N.Quaternion q) { this.q = q; }
    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
    // Turns about z, then x, then y, in degrees.
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180f, x * MathF.PI / 180f, z * MathF.PI / 180f));
    public static Quaternion Euler(Vector3 angles) => Euler(angles.x, angles.y, angles.z);
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
    public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.from(N.Vector3.Transform(v.n, a.q));
  }

  public struct Color
  {
    public float r;
    public float g;
    public float b;
    public float a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
  }

  public struct Rect
  {
    public float width;
  }

  public static class Mathf
  {
    public static float Abs(float f) => Math.Abs(f);
    public static int FloorToInt(float f) => (int)Math.Floor(f);
  }

  public static class Random
  {
    private static System.Random source = new System.Random();
    /// <summary>
    /// Never gives 1 here, since NextSingle stays below 1, unlike the engine's value, whose range
    /// includes 1.
    /// </summary>
    public static float value => source.NextSingle();
    // The int form leaves out the upper bound; the float form may reach it.
    public static int Range(int min, int max) => min < max ? source.Next(min, max) : min;
    /// <summary>
    /// Here the result stays below max, because NextSingle is below 1, while the engine's float
    /// Range can return max itself.
    /// </summary>
    public static float Range(float min, float max) => min + (max - min) * source.NextSingle();
  }
}

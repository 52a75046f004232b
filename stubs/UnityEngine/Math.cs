// Stands in for the Unity engine's vectors, rotations, colours and maths: the 2D part that the
// scripts use, rotations being about z alone.
namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero => new Vector2(0, 0);
    public float magnitude => Mathf.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 0.00001f ? this / magnitude : zero;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 up => new Vector3(0, 1);
    public static Vector3 right => new Vector3(1, 0);
    public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    float angle; // degrees about z

    public static Quaternion identity => new Quaternion();
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
    public static Quaternion Inverse(Quaternion q) => Euler(0, 0, -q.angle);

    public Vector3 eulerAngles {
        get => new Vector3(0, 0, (angle % 360 + 360) % 360);
        set => angle = value.z;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.angle + b.angle);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        double cos = System.Math.Cos(q.angle * Mathf.Deg2Rad), sin = System.Math.Sin(q.angle * Mathf.Deg2Rad);
        return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1.0f) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public const float Rad2Deg = 57.29578f;
    public const float Deg2Rad = 0.017453292f;

    public static float Abs(float f) => System.Math.Abs(f);
    public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
    public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
    public static float Min(float a, float b) => System.Math.Min(a, b);
    public static float Clamp01(float value) => System.Math.Clamp(value, 0.0f, 1.0f);
}

public static class Random
{
    static System.Random random = new System.Random(0);

    public static float value => (float)random.NextDouble();
    public static void InitState(int seed) => random = new System.Random(seed);
}

// A stand-in for the Unity engine: its vector, rotation, colour and number types, computed for real.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y )
		{ this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{ this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 down { get { return new Vector3( 0, -1, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
		public static Vector3 left { get { return new Vector3( -1, 0, 0 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float) Math.Sqrt( sqrMagnitude ); } }
		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static float Dot( Vector3 a, Vector3 b )
		{ return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross( Vector3 a, Vector3 b )
		{ return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }

		public static Vector3 Lerp( Vector3 a, Vector3 b, float t )
		{ return a + ( b - a ) * Mathf.Clamp01( t ); }

		internal static Vector3 Scale( Vector3 a, Vector3 b )
		{ return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }

		internal static Vector3 Divide( Vector3 a, Vector3 b )
		{ return new Vector3( a.x / b.x, a.y / b.y, a.z / b.z ); }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float f ) { return new Vector3( a.x * f, a.y * f, a.z * f ); }
		public static Vector3 operator *( float f, Vector3 a ) { return a * f; }
		public static Vector3 operator /( Vector3 a, float f ) { return new Vector3( a.x / f, a.y / f, a.z / f ); }

		public override string ToString()
		{ return string.Format( "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion( float x, float y, float z, float w )
		{ this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		static Quaternion AngleAxis( float degrees, Vector3 axis )
		{
			float h = degrees * Mathf.Deg2Rad * 0.5f, s = (float) Math.Sin( h );
			return new Quaternion( axis.x * s, axis.y * s, axis.z * s, (float) Math.Cos( h ) );
		}

		// Rotates about z, then x, then y.
		public static Quaternion Euler( float x, float y, float z )
		{ return AngleAxis( y, Vector3.up ) * AngleAxis( x, Vector3.right ) * AngleAxis( z, Vector3.forward ); }

		public static Quaternion Euler( Vector3 e )
		{ return Euler( e.x, e.y, e.z ); }

		public static Quaternion FromToRotation( Vector3 from, Vector3 to )
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Vector3.Dot( a, b );
			if( d < -0.99999f )
			{
				Vector3 axis = Vector3.Cross( a, Vector3.right );
				if( axis.sqrMagnitude < 1e-6f )
					axis = Vector3.Cross( a, Vector3.up );
				return AngleAxis( 180.0f, axis.normalized );
			}
			Vector3 c = Vector3.Cross( a, b );
			return Normalize( new Quaternion( c.x, c.y, c.z, 1.0f + d ) );
		}

		public static Quaternion Lerp( Quaternion a, Quaternion b, float t )
		{
			t = Mathf.Clamp01( t );
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1.0f : 1.0f;
			return Normalize( new Quaternion( a.x + ( s * b.x - a.x ) * t, a.y + ( s * b.y - a.y ) * t, a.z + ( s * b.z - a.z ) * t, a.w + ( s * b.w - a.w ) * t ) );
		}

		internal static Quaternion Inverse( Quaternion q )
		{ return new Quaternion( -q.x, -q.y, -q.z, q.w ); }

		static Quaternion Normalize( Quaternion q )
		{
			float m = (float) Math.Sqrt( q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w );
			return new Quaternion( q.x / m, q.y / m, q.z / m, q.w / m );
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
				float ex = (float) Math.Asin( Mathf.Clamp( -f.y, -1.0f, 1.0f ) ), ey, ez;
				if( Math.Abs( f.y ) > 0.9999f )
				{
					ey = (float) Math.Atan2( -r.z, r.x );
					ez = 0.0f;
				}
				else
				{
					ey = (float) Math.Atan2( f.x, f.z );
					ez = (float) Math.Atan2( r.y, u.y );
				}
				return new Vector3( Wrap( ex ), Wrap( ey ), Wrap( ez ) );
			}
		}

		static float Wrap( float radians )
		{
			float d = radians * Mathf.Rad2Deg % 360.0f;
			return d < 0 ? d + 360.0f : d;
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = Vector3.Cross( u, v ) * 2.0f;
			return v + t * q.w + Vector3.Cross( u, t );
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a )
		{ this.r = r; this.g = g; this.b = b; this.a = a; }

		public Color( float r, float g, float b ) : this( r, g, b, 1.0f ) { }

		public static Color white { get { return new Color( 1, 1, 1 ); } }
		public static Color yellow { get { return new Color( 1, 0.92f, 0.016f ); } }
		public static Color gray { get { return new Color( 0.5f, 0.5f, 0.5f ); } }
		public static Color red { get { return new Color( 1, 0, 0 ); } }
		public static Color black { get { return new Color( 0, 0, 0 ); } }

		public static Color Lerp( Color a, Color b, float t )
		{ return a + ( b + a * -1.0f ) * Mathf.Clamp01( t ); }

		public static Color operator +( Color a, Color b ) { return new Color( a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a ); }
		public static Color operator *( Color a, float f ) { return new Color( a.r * f, a.g * f, a.b * f, a.a * f ); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height )
		{ this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 center { get { return new Vector2( x + width * 0.5f, y + height * 0.5f ); } }
		public Vector2 size { get { return new Vector2( width, height ); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray( Vector3 origin, Vector3 direction )
		{ this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Mathf
	{
		public const float PI = (float) Math.PI;
		public const float Deg2Rad = PI / 180.0f;
		public const float Rad2Deg = (float) ( 180.0 / Math.PI );

		public static float Sign( float f ) { return f >= 0.0f ? 1.0f : -1.0f; }
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static float Clamp( float f, float min, float max ) { return f < min ? min : f > max ? max : f; }
		internal static float Clamp01( float f ) { return Clamp( f, 0.0f, 1.0f ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
		public static float Sin( float f ) { return (float) Math.Sin( f ); }
		public static float Cos( float f ) { return (float) Math.Cos( f ); }
		public static float Tan( float f ) { return (float) Math.Tan( f ); }
		public static float Atan2( float y, float x ) { return (float) Math.Atan2( y, x ); }
		public static float Sqrt( float f ) { return (float) Math.Sqrt( f ); }
		public static float Log( float f ) { return (float) Math.Log( f ); }

		public static float SmoothStep( float from, float to, float t )
		{
			t = Clamp01( t );
			return Lerp( from, to, t * t * ( 3.0f - 2.0f * t ) );
		}
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		/// <summary>
		/// Seeding builds a new System.Random here. A seed therefore gives a repeatable sequence,
		/// but not the numbers Unity's own generator gives for that seed.
		/// </summary>
		public static int seed { set { s_random = new System.Random( value ); } }

		public static float value { get { return (float) ( s_random.Next( 0x1000001 ) / (double) 0x1000000 ); } }

		public static float Range( float min, float max ) { return min + ( max - min ) * value; }

		public static int Range( int min, int max ) { return max <= min ? min : s_random.Next( min, max ); }

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do { v = new Vector3( Range( -1.0f, 1.0f ), Range( -1.0f, 1.0f ), Range( -1.0f, 1.0f ) ); } while( v.sqrMagnitude > 1.0f || v.sqrMagnitude < 1e-4f );
				return v.normalized;
			}
		}
	}
}

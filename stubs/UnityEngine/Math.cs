// Stand-in for the Unity engine: vectors, quaternions (maths handed to System.Numerics, Unity's
// Z, X, Y Euler order), colours, rects, bounds, matrices, Mathf and Random.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3( float x, float y ) : this( x, y, 0 )
		{
		}

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }

		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
		public static Vector3 Min( Vector3 a, Vector3 b ) { return new Vector3( Math.Min( a.x, b.x ), Math.Min( a.y, b.y ), Math.Min( a.z, b.z ) ); }
		public static Vector3 Max( Vector3 a, Vector3 b ) { return new Vector3( Math.Max( a.x, b.x ), Math.Max( a.y, b.y ), Math.Max( a.z, b.z ) ); }
		internal static Vector3 Inverse( Vector3 a ) { return new Vector3( 1 / a.x, 1 / a.y, 1 / a.z ); }

		public static Vector3 Lerp( Vector3 a, Vector3 b, float t )
		{
			return a + ( b - a ) * Mathf.Clamp01( t );
		}

		internal N.Vector3 N { get { return new N.Vector3( x, y, z ); } }
		internal static Vector3 From( N.Vector3 v ) { return new Vector3( v.X, v.Y, v.Z ); }

		public override string ToString()
		{
			return string.Format( "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z );
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

		private N.Quaternion N { get { return new N.Quaternion( x, y, z, w ); } }

		private static Quaternion From( N.Quaternion q )
		{
			return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		}

		// Rotates about Z, then X, then Y, as Unity does.
		public static Quaternion Euler( float x, float y, float z )
		{
			return From( System.Numerics.Quaternion.CreateFromYawPitchRoll( y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad ) );
		}

		public static Quaternion Euler( Vector3 e )
		{
			return Euler( e.x, e.y, e.z );
		}

		public static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			return From( System.Numerics.Quaternion.CreateFromAxisAngle( System.Numerics.Vector3.Normalize( axis.N ), angle * Mathf.Deg2Rad ) );
		}

		public static Quaternion Inverse( Quaternion q )
		{
			return From( System.Numerics.Quaternion.Inverse( q.N ) );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return From( a.N * b.N );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			return Vector3.From( System.Numerics.Vector3.Transform( v.N, q.N ) );
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward;
				Vector3 r = this * Vector3.right;
				Vector3 u = this * Vector3.up;
				float ex = (float)Math.Asin( Mathf.Clamp( -f.y, -1, 1 ) );
				float ey, ez;
				if( Math.Abs( f.y ) < 0.9999f )
				{
					ey = (float)Math.Atan2( f.x, f.z );
					ez = (float)Math.Atan2( r.y, u.y );
				}
				else
				{
					ey = (float)Math.Atan2( -r.z, r.x );
					ez = 0;
				}
				return new Vector3( Mathf.Repeat( ex * Mathf.Rad2Deg, 360 ), Mathf.Repeat( ey * Mathf.Rad2Deg, 360 ), Mathf.Repeat( ez * Mathf.Rad2Deg, 360 ) );
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color( float r, float g, float b ) : this( r, g, b, 1 )
		{
		}

		public static Color clear { get { return new Color( 0, 0, 0, 0 ); } }
		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }

		public static Color Lerp( Color a, Color b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Color( a.r + ( b.r - a.r ) * t, a.g + ( b.g - a.g ) * t, a.b + ( b.b - a.b ) * t, a.a + ( b.a - a.a ) * t );
		}

		public override string ToString()
		{
			return string.Format( "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a );
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains( Vector2 p )
		{
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds( Vector3 center, Vector3 size )
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects( Bounds o )
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}

		internal bool Contains( Vector3 p )
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}

		internal static Bounds FromMinMax( Vector3 min, Vector3 max )
		{
			return new Bounds( ( min + max ) * 0.5f, max - min );
		}
	}

	public struct Matrix4x4
	{
		private N.Matrix4x4 m;

		public static Matrix4x4 identity { get { return new Matrix4x4 { m = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS( Vector3 position, Quaternion rotation, Vector3 scale )
		{
			N.Quaternion q = new N.Quaternion( rotation.x, rotation.y, rotation.z, rotation.w );
			return new Matrix4x4 { m = N.Matrix4x4.CreateScale( scale.N ) * N.Matrix4x4.CreateFromQuaternion( q ) * N.Matrix4x4.CreateTranslation( position.N ) };
		}

		public Matrix4x4 inverse
		{
			get
			{
				N.Matrix4x4.Invert( m, out N.Matrix4x4 result );
				return new Matrix4x4 { m = result };
			}
		}

		public Vector3 MultiplyPoint( Vector3 p )
		{
			return Vector3.From( N.Vector3.Transform( p.N, m ) );
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int Abs( int i ) { return Math.Abs( i ); }
		public static float Sign( float f ) { return f >= 0 ? 1 : -1; }
		public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }
		public static float Clamp( float v, float min, float max ) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01( float v ) { return Clamp( v, 0, 1 ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
		public static float Repeat( float t, float length ) { return Clamp( t - (float)Math.Floor( t / length ) * length, 0, length ); }

		public static float LerpAngle( float a, float b, float t )
		{
			float delta = Repeat( b - a, 360 );
			if( delta > 180 )
				delta -= 360;
			return a + delta * Clamp01( t );
		}
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();

		/// <summary>
		/// Here the value lies in [0, 1) because it comes from NextDouble, while Unity's value can
		/// also be exactly 1.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }

		/// <summary>
		/// Because value stays below 1, max itself never comes back, unlike Unity's float Range,
		/// whose range includes both ends.
		/// </summary>
		public static float Range( float min, float max )
		{
			return min + ( max - min ) * value;
		}

		// The maximum is excluded.
		public static int Range( int min, int max )
		{
			return max > min ? generator.Next( min, max ) : min;
		}
	}
}

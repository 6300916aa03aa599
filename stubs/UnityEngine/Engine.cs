// A stand-in for the Unity engine: physics queries, time, input, levels, render settings, logging
// and gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast( Vector3 origin, Vector3 direction, float distance, int layerMask )
		{
			RaycastHit hit;
			return Raycast( origin, direction, out hit, distance, layerMask );
		}

		// Boxes are axis-aligned at their object's world position and scale; a ray that starts
		// inside a box does not hit it.
		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask )
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float nearest = float.PositiveInfinity;
			foreach( GameObject go in Host.s_objects )
			{
				if( ( layerMask & ( 1 << go.layer ) ) == 0 )
					continue;
				// Only a BoxCollider counts here, and hitInfo gets only its point. Unity also
				// tests its other collider types and fills in distance, normal and collider.
				BoxCollider box = go.GetComponent< BoxCollider >();
				if( box == null || !go.activeInHierarchy )
					continue;
				Vector3 s = go.transform.lossyScale;
				Vector3 c = go.transform.position + Vector3.Scale( s, box.center );
				Vector3 h = Vector3.Scale( s, box.size ) * 0.5f;
				float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
				float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, dir = { d.x, d.y, d.z }, half = { Math.Abs( h.x ), Math.Abs( h.y ), Math.Abs( h.z ) };
				for( int i = 0; i < 3; ++i )
				{
					if( Math.Abs( dir[ i ] ) < 1e-8f )
					{
						if( Math.Abs( o[ i ] ) > half[ i ] )
							t0 = float.PositiveInfinity;
						continue;
					}
					float a = ( -half[ i ] - o[ i ] ) / dir[ i ], b = ( half[ i ] - o[ i ] ) / dir[ i ];
					t0 = Math.Max( t0, Math.Min( a, b ) );
					t1 = Math.Min( t1, Math.Max( a, b ) );
				}
				if( t0 <= t1 && t0 >= 0.0f && t0 <= distance && t0 < nearest )
				{
					nearest = t0;
					hitInfo.point = origin + d * t0;
				}
			}
			return nearest <= distance;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		internal static Dictionary< string, float > s_axes = new Dictionary< string, float >();

		/// <summary>
		/// An axis name that was never set gives 0 in this stub. Unity instead throws an
		/// ArgumentException for an axis that is not set up in its input settings.
		/// </summary>
		public static float GetAxis( string axisName )
		{
			float v;
			s_axes.TryGetValue( axisName, out v );
			return v;
		}
	}

	public static class Application
	{
		internal static string s_levelToLoad;

		public static int loadedLevel { get; internal set; }

		public static void LoadLevel( string name )
		{ s_levelToLoad = name; }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static float fogStartDistance, fogEndDistance;
		public static Color fogColor, ambientLight;
	}

	public static class Debug
	{
		public static void LogError( object message )
		{ Console.Error.WriteLine( message ); }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		static void Draw( string kind, Vector3 a, Vector3 b )
		{ Host.Drawn.Add( new Host.GizmoCall { kind = kind, color = color, a = a, b = b } ); }

		public static void DrawLine( Vector3 from, Vector3 to ) { Draw( "Line", from, to ); }
		public static void DrawCube( Vector3 center, Vector3 size ) { Draw( "Cube", center, size ); }
		public static void DrawWireCube( Vector3 center, Vector3 size ) { Draw( "WireCube", center, size ); }
		public static void DrawWireSphere( Vector3 center, float radius ) { Draw( "WireSphere", center, new Vector3( radius, radius, radius ) ); }
	}
}

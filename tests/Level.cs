using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Builds objects as a level holds them, on a fresh engine stand-in for each test.
public abstract class Level
{
	protected Level()
	{ Fresh(); }

	protected static void Fresh()
	{
		Host.Reset();
		AlienEnemy.ResetState();
		Spawned.All.Clear();
		Random.seed = 7;
	}

	protected static GameObject Make( string name, Transform parent = null, float x = 0, float y = 0, float z = 0 )
	{
		GameObject go = new GameObject();
		go.name = name;
		go.transform.parent = parent;
		go.transform.position = new Vector3( x, y, z );
		return go;
	}

	// A layer-8 box: ground or a wall.
	protected static GameObject Box( Vector3 position, Vector3 size )
	{
		GameObject go = Make( "box", null, position.x, position.y, position.z );
		go.transform.localScale = size;
		go.layer = 8;
		go.AddComponent< BoxCollider >();
		return go;
	}

	protected static GameObject Ground()
	{ return Box( new Vector3( 0, -1, 0 ), new Vector3( 4000, 2, 4000 ) ); }

	protected static cityWalkerNode Walker( Transform holder, float x, float z, float width = 10, float weight = 1 )
	{
		cityWalkerNode n = Make( "walkerNode", holder, x, 5, z ).AddComponent< cityWalkerNode >();
		n.m_pathWidth = width;
		n.m_pathWeight = weight;
		return n;
	}

	// The Citysys crowd with its walker prefab, and a MainCamera under a player at the given place.
	protected static walkerActors Crowd( out Transform camera, float x = 5000, float y = 0, float z = 5000 )
	{
		GameObject walker = Host.Prefab();
		walker.AddComponent< BoxCollider >();
		walkerActors crowd = Tagged( "Citysys", "Citysys" ).AddComponent< walkerActors >();
		crowd.m_walkerPrefab = walker;
		camera = Tagged( "camera", "MainCamera", Make( "player", null, x, y, z ).transform ).transform;
		return crowd;
	}

	protected static GameObject Tagged( string name, string tag, Transform parent = null )
	{
		GameObject go = Make( name, parent );
		go.transform.localPosition = Vector3.zero;
		go.tag = tag;
		return go;
	}

	protected static void Run( float seconds, float dt = 1.0f / 30.0f )
	{
		for( float t = 0; t < seconds - 1e-4f; t += dt )
			Host.Step( dt );
	}

	// A still player facing along the given yaw.
	protected static GameObject Player( string tag, float x, float z, float yaw )
	{
		GameObject go = Tagged( "player", tag );
		go.transform.position = new Vector3( x, 0, z );
		go.transform.rotation = Quaternion.Euler( 0, yaw, 0 );
		go.AddComponent< Rigidbody >();
		go.AddComponent< PlayerSniper_Movement >();
		go.AddComponent< PlayerSniper_Stealth >();
		return go;
	}

	// An alien facing +z with its head bones, three cores, a core light and a cannon prefab.
	protected static AlienEnemy Alien( Transform holder, float x, float z )
	{
		GameObject alien = Make( "alien", holder, x, 0, z );
		Transform head = Make( "boneHead", Make( "boneNeck", Make( "boneRoot", alien.transform, x, 4, z ).transform, x, 7, z ).transform, x, 8, z ).transform;
		// The head bone's up axis looks forward, its x axis down and its z axis left.
		head.localRotation = Quaternion.Euler( 0, -90, -90 );
		for( int i = 0; i < 3; ++i )
		{
			GameObject core = Make( "core", alien.transform, x, 3, z );
			core.AddComponent< Renderer >().material.SetColor( "_TintColor", new Color( 1, 0.5f, 0, 0.8f ) );
			core.AddComponent< AlienCore >();
		}
		Make( "lightCore", alien.transform, x, 3, z ).AddComponent< Light >();
		GameObject projectile = Host.Prefab(), cannon = Host.Prefab(), effect = Host.Prefab();
		projectile.AddComponent< Rigidbody >();
		projectile.AddComponent< Spawned >();
		effect.AddComponent< Spawned >();
		cannon.AddComponent< enemyCannon >().m_projectile = projectile;
		AlienEnemy enemy = alien.AddComponent< AlienEnemy >();
		enemy.m_cannonType = cannon;
		enemy.m_destroyEffect = effect;
		enemy.m_alertSound = AudioClip.Create( "alert", 100, 1, 1, false );
		return enemy;
	}

	protected static Transform Head( AlienEnemy enemy )
	{ return enemy.transform.Find( "boneRoot" ).Find( "boneNeck" ).Find( "boneHead" ); }

	protected static void Same( Vector3 expected, Vector3 actual )
	{ Assert.True( ( expected - actual ).magnitude < 1e-3f, expected + " != " + actual ); }

	protected static void Same( Color e, Color a )
	{ Assert.True( Mathf.Abs( e.r - a.r ) + Mathf.Abs( e.g - a.g ) + Mathf.Abs( e.b - a.b ) + Mathf.Abs( e.a - a.a ) < 1e-2f, string.Format( "{0} {1} {2} {3} != {4} {5} {6} {7}", e.r, e.g, e.b, e.a, a.r, a.g, a.b, a.a ) ); }

	protected static List< T > Children< T >( Transform t ) where T : Component
	{
		List< T > list = new List< T >();
		foreach( Transform c in t )
			if( c.GetComponent< T >() )
				list.Add( c.GetComponent< T >() );
		return list;
	}
}

// Counts the copies that Instantiate makes of a prefab holding it.
public class Spawned : MonoBehaviour
{
	public static List< GameObject > All = new List< GameObject >();

	void Awake()
	{ All.Add( gameObject ); }
}

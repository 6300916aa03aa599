using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Builds objects as a level holds them, on a fresh engine stand-in for each test.
public abstract class Level
{
	protected Level()
	{
		Host.Reset();
		AlienEnemy.ResetState();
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

	protected static GameObject Tagged( string name, string tag, Transform parent = null )
	{
		GameObject go = Make( name, parent );
		go.tag = tag;
		return go;
	}

	protected static void Run( float seconds, float dt = 1.0f / 30.0f )
	{
		for( float t = 0; t < seconds - 1e-4f; t += dt )
			Host.Step( dt );
	}

	protected static List< T > Children< T >( Transform t ) where T : Component
	{
		List< T > list = new List< T >();
		foreach( Transform c in t )
			if( c.GetComponent< T >() )
				list.Add( c.GetComponent< T >() );
		return list;
	}
}

/*
 * Checks the editor gizmos drawn for a scene holding a simulation area, walker and enemy nodes, a
 * ladder, a crowd and an alien. Host.DrawGizmos returns the recorded draw calls, each with a kind,
 * two vectors a and b, and a colour. Find keeps the calls of one kind whose b lies within 1e-3 of
 * a given vector, which is how cubes of different sizes are told apart. Passing an object instead
 * of null returns the calls for that object, so its extra gizmos can be counted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GizmoTests : Level
{
	static List< Host.GizmoCall > Find( List< Host.GizmoCall > drawn, string kind, Vector3 b )
	{ return drawn.FindAll( g => g.kind == kind && ( g.b - b ).magnitude < 1e-3f ); }

	[Fact]
	public void EditorGizmosDrawAreasLaddersNodesWalkersAndTheSearchCone()
	{
		Ground();
		GameObject sys = Tagged( "Nodesys", "Nodesys" );
		sys.AddComponent< NodeSystem >();
		citySimulationArea area = Make( "area", sys.transform ).AddComponent< citySimulationArea >();
		area.m_simulationArea = new Rect( 10, 20, 100, 50 );
		cityWalkerNode a = Walker( sys.transform, 0, 0, 3 ), b = Walker( sys.transform, 50, 0, 4 );
		Make( "enemyNode", sys.transform, 0, 5, 30 ).AddComponent< enemyPathNode >();
		ladderBehavior ladder = Make( "ladder", null, 5, 0, 0 ).AddComponent< ladderBehavior >();
		Crowd( out _ );
		AlienEnemy alien = Alien( null, 300, 300 );
		Host.Step( 0.1f );
		Host.Step( 0.1f );

		List< Host.GizmoCall > drawn = Host.DrawGizmos( null );
		// The rect (10, 20, 100, 50) gives a box centred at x 10 + 50 = 60 and z 20 + 25 = 45, 100
		// wide, 50 deep and 145 high.
		Host.GizmoCall box = Find( drawn, "WireCube", new Vector3( 100, 145, 50 ) )[ 0 ];
		Same( new Vector3( 60, 0, 45 ), box.a );
		Same( new Color( 0, 0.2f, 1, 0.75f ), box.color );
		Assert.Equal( 2, Find( drawn, "Cube", new Vector3( 2, 6, 2 ) ).Count );
		Assert.Equal( 4, drawn.FindAll( g => g.kind == "Line" ).Count );
		Same( new Vector3( 0, 0.5f, 0 ), Find( drawn, "Cube", new Vector3( 6, 1, 6 ) )[ 0 ].a );
		Assert.Single( Find( drawn, "Cube", new Vector3( 8, 1, 8 ) ) );
		Same( new Vector3( 0, 0.5f, 30 ), Find( drawn, "Cube", new Vector3( 4, 1, 4 ) )[ 0 ].a );
		// 1000 cubes of size 1 x 6 x 1 are expected from the crowd.
		Assert.Equal( 1000, Find( drawn, "Cube", new Vector3( 1, 6, 1 ) ).Count );

		Assert.Equal( 0.2f, Find( Host.DrawGizmos( area.gameObject ), "Cube", new Vector3( 100, 145, 50 ) )[ 0 ].color.a );
		// Subtracting 4 leaves the six lines the ladder adds when it is passed.
		Assert.Equal( 6, Host.DrawGizmos( ladder.gameObject ).FindAll( g => g.kind == "Line" ).Count - 4 );

		drawn = Host.DrawGizmos( a.gameObject );
		Assert.Single( Find( drawn, "WireCube", new Vector3( 6, 1, 6 ) ) );
		// Passing walker node a adds a wire cube of its size and a wire sphere whose b is 1000 on
		// each axis.
		Assert.Single( Find( drawn, "WireSphere", new Vector3( 1000, 1000, 1000 ) ) );
		Host.GizmoCall link = drawn.FindLast( g => g.kind == "Line" );
		// The last line ends at node b's path position raised by 0.5.
		Same( b.GetPathPosition() + new Vector3( 0, 0.5f, 0 ), link.b );

		// Only lines starting 3 units above the alien are kept: four of them, the first white and
		// 65 long.
		drawn = Host.DrawGizmos( alien.gameObject ).FindAll( g => g.kind == "Line" && ( g.a - alien.transform.position - new Vector3( 0, 3, 0 ) ).magnitude < 1e-3f );
		Assert.Equal( 4, drawn.Count );
		Same( Color.white, drawn[ 0 ].color );
		Assert.Equal( 65, ( drawn[ 0 ].b - drawn[ 0 ].a ).magnitude, 3 );
	}
}

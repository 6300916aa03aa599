/*
 * Checks how NodeSystem gathers, links and weighs the walker and enemy nodes placed under the
 * Nodesys object, and how GetRandomNode picks from a list in proportion to weight. The first test
 * builds a small graph with a wall, takes one step so the nodes set up, then checks links,
 * per-node and total weights, and the spread of 2400 weighted picks. The second test checks the
 * pick's edge cases: a total of 0 and a total above the sum of the weights.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WaypointTests : Level
{
	[Fact]
	public void NodesSnapLinkAndWeighUnderTheNodeSystem()
	{
		Ground();
		// A wall between the first two walker nodes hides their link.
		Box( new Vector3( 15, 5, 0 ), new Vector3( 2, 10, 2 ) );
		GameObject sys = Tagged( "Nodesys", "Nodesys" );
		NodeSystem nodeSystem = sys.AddComponent< NodeSystem >();
		Transform walkers = Make( "walkers", sys.transform ).transform;
		cityWalkerNode a = Walker( walkers, 0, 0, 10, 1 ), b = Walker( walkers, 30, 0, 4, 2 ), c = Walker( walkers, 0, 30, 2, 3 );
		Transform enemies = Make( "enemies", Make( "group", sys.transform ).transform ).transform;
		enemyPathNode e1 = Make( "e1", enemies, 10, 5, 10 ).AddComponent< enemyPathNode >();
		enemyPathNode e2 = Make( "e2", enemies, 65, 5, 10 ).AddComponent< enemyPathNode >();
		e2.m_pathWeight = 2;

		Host.Step( 0.1f );

		// Node a's path position is on the ground at the origin.
		Assert.Equal( new Vector3( 0, 0, 0 ), a.GetPathPosition() );
		Assert.Equal( new List< NodeBase > { c }, a.GetLinks() );
		Assert.Equal( new List< NodeBase > { c }, b.GetLinks() );
		Assert.Equal( new List< NodeBase > { a, b }, c.GetLinks() );
		Assert.Equal( new float[] { 10, 8, 6, 5, 10 }, new[] { a.GetWeight(), b.GetWeight(), c.GetWeight(), e1.GetWeight(), e2.GetWeight() } );
		// GetMaxWeight sums the weights of the linked nodes: a and b link only to c (6), and c
		// links to a and b (10 + 8 = 18).
		Assert.Equal( new float[] { 6, 6, 18 }, new[] { a.GetMaxWeight(), b.GetMaxWeight(), c.GetMaxWeight() } );
		// Enemy nodes reach walker and enemy nodes anywhere under Nodesys within 60 units.
		Assert.Equal( new List< NodeBase > { a, b, c, e2 }, e1.GetLinks() );
		// e1 links to a, b, c and e2: 10 + 8 + 6 + 10 = 34.
		Assert.Equal( 34, e1.GetMaxWeight() );
		// e2 at x 65 is about 66 and 68 units from a and c, beyond the 60-unit reach, but within
		// reach of b and e1.
		Assert.Equal( new List< NodeBase > { b, e1 }, e2.GetLinks() );

		Assert.Equal( new List< NodeBase > { a, b, c }, nodeSystem.WalkerNodes );
		// The totals are 10 + 8 + 6 = 24 for walkers and 5 + 10 = 15 for enemies.
		Assert.Equal( 24, nodeSystem.WalkerNodeWeight );
		Assert.Equal( new List< NodeBase > { e1, e2 }, nodeSystem.EnemyNodes );
		Assert.Equal( 15, nodeSystem.EnemyNodeWeight );

		List< NodeBase > list = nodeSystem.WalkerNodes;
		Dictionary< NodeBase, int > picks = new Dictionary< NodeBase, int > { { a, 0 }, { b, 0 }, { c, 0 } };
		// With a total of 24 the picks follow the weights: 2400 * 10/24 = 1000 for a, 800 for b
		// and 600 for c.
		for( int i = 0; i < 2400; ++i )
			picks[ nodeSystem.GetRandomNode( ref list, 24 ) ]++;
		Assert.InRange( picks[ a ], 900, 1100 );
		Assert.InRange( picks[ b ], 700, 900 );
		Assert.InRange( picks[ c ], 500, 700 );
	}

	[Fact]
	public void RandomNodeNeverRunsPastTheLastNode()
	{
		NodeSystem nodeSystem = Make( "Nodesys" ).AddComponent< NodeSystem >();
		List< NodeBase > list = new List< NodeBase >();
		for( int i = 0; i < 3; ++i )
			list.Add( Make( "node" ).AddComponent< NodeBase >() );
		int last = 0;
		for( int i = 0; i < 1000; ++i )
		{
			// A total of 0 always gives the first node.
			Assert.Same( list[ 0 ], nodeSystem.GetRandomNode( ref list, 0 ) );
			// A total above the summed weights falls back to the last node.
			last += nodeSystem.GetRandomNode( ref list, 30 ) == list[ 2 ] ? 1 : 0;
		}
		// The last node takes 90 to 96 percent of the picks made with a total of 30.
		Assert.InRange( last, 900, 960 );
	}
}

/*
 * Checks the walker crowd: how many walker visuals it creates, which of them are shown near the
 * player camera, how the drawn rifle pushes them back, and how a killed walker stays hidden until
 * the camera goes far away. xUnit builds a new instance for each test, so the constructor lays out
 * the nodes afresh every time. Visuals splits the crowd's children by active state, so tests can
 * compare those counts with GetWalkerCountNearCamera.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CrowdTests : Level
{
	protected walkerActors m_crowd;
	protected Transform m_camera;

	// A near triangle of walker nodes around the player and a far, lighter pair 1500 units away.
	public CrowdTests()
	{
		Ground();
		Transform nodes = Tagged( "Nodesys", "Nodesys" ).transform;
		Walker( nodes, 0, 0, 5 );
		Walker( nodes, 40, 0, 5 );
		Walker( nodes, 20, 35, 5 );
		Transform far = Make( "far", nodes ).transform;
		Walker( far, 1500, 0, 2.5f );
		Walker( far, 1540, 0, 2.5f );
		// The crowd hands back its camera through m_camera; the rifle is placed under the camera's
		// parent, and one second of running lets the crowd place its walkers.
		m_crowd = Crowd( out m_camera, 20, 5, 0 );
		Make( "Rifle", m_camera.parent ).AddComponent< PlayerSniper_Rifle >();
		Run( 1 );
	}

	protected List< GameObject > Visuals( bool active )
	{
		List< GameObject > list = new List< GameObject >();
		// A child counts as a walker visual only if it has a BoxCollider and sits on layer 13; its
		// active state then separates near walkers from far ones.
		foreach( Transform t in m_crowd.transform )
			if( ( bool ) ( t.gameObject.GetComponent< BoxCollider >() && t.gameObject.layer == 13 ) && t.gameObject.activeSelf == active )
				list.Add( t.gameObject );
		return list;
	}

	[Fact]
	public void WalkersFillWeightedLinksWithVisualsNearThePlayer()
	{
		Assert.Equal( 999, m_crowd.transform.childCount );
		List< GameObject > near = Visuals( true ), far = Visuals( false );
		Assert.Equal( 999, near.Count + far.Count );
		// The far, lighter pair takes about a quarter of the 999 walkers, hence the range of 180
		// to 320.
		Assert.InRange( far.Count, 180, 320 );
		foreach( GameObject v in near )
		{
			Assert.Equal( 0, v.transform.position.y, 3 );
			Assert.InRange( v.transform.position.x, -20, 60 );
		}
		Assert.Equal( near.Count, m_crowd.GetWalkerCountNearCamera( 100 ) );

		// The drawn rifle's radius grows from 2 to 16, so walkers stand off further.
		int holstered = m_crowd.GetWalkerCountNearCamera( 5 );
		// The Toggle axis draws the rifle, and four seconds give the walkers time to stand off.
		Host.SetAxis( "Toggle", 1 );
		Run( 4 );
		Assert.InRange( holstered, 10, 999 );
		Assert.InRange( m_crowd.GetWalkerCountNearCamera( 5 ), 0, holstered / 4 );

		// With the camera's parent moved between the far nodes, the far visuals become the active
		// ones.
		m_camera.parent.position = new Vector3( 1520, 5, 0 );
		Run( 0.1f );
		Assert.Equal( far.Count, m_crowd.GetWalkerCountNearCamera( 100 ) );
		Assert.Equal( far.Count, Visuals( true ).Count );
	}

	[Fact]
	public void AKilledWalkerStaysHiddenUntilFarAway()
	{
		Run( 0.1f );
		GameObject victim = Visuals( true )[ 0 ];
		int alive = m_crowd.GetWalkerCountNearCamera( 100 );
		m_crowd.KillWalker( victim );
		Run( 0.1f );
		Assert.False( victim.activeSelf );
		Assert.Equal( alive - 1, m_crowd.GetWalkerCountNearCamera( 100 ) );
		// A trip far away and back lets the killed walker reappear, and the count returns to its
		// earlier value.
		m_camera.parent.position = new Vector3( 1520, 5, 0 );
		Run( 0.1f );
		m_camera.parent.position = new Vector3( 20, 5, 0 );
		Run( 0.1f );
		Assert.True( victim.activeSelf );
		Assert.Equal( alive, m_crowd.GetWalkerCountNearCamera( 100 ) );
	}
}

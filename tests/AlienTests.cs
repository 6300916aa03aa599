/*
 * Checks the alien enemy's behaviour through xUnit facts. Each fact builds a small scene with the
 * helpers it inherits from Level, advances time with Run or Host.Step, and then asserts on
 * suspicion, look direction, cannon placement, core damage, patrol route or the sniper's scope
 * light. xUnit makes a new instance for every fact, so the constructor gives each one fresh
 * ground, a Nodesys-tagged NodeSystem and an "aliens" holder. Sounds and Yaw turn transforms and
 * directions into the numbers the assertions compare.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AlienTests : Level
{
	/// <summary>
	/// Most aliens are parented here. CannonsAimAtTheLeadFromOneAndFireFromTwo also looks here for
	/// the "alienCannon" children, so their being under this holder is part of what the facts
	/// check.
	/// </summary>
	Transform m_holder;

	public AlienTests()
	{
		Ground();
		Tagged( "Nodesys", "Nodesys" ).AddComponent< NodeSystem >();
		m_holder = Make( "aliens" ).transform;
	}

	/// <summary>
	/// Counts the head's direct children named "Oneshot Sound". Transform enumerates a copy of its
	/// child list, so the count stays stable even if children change meanwhile.
	/// </summary>
	static int Sounds( Transform head )
	{
		int n = 0;
		foreach( Transform t in head )
			n += t.name == "Oneshot Sound" ? 1 : 0;
		return n;
	}

	/// <summary>
	/// Gives 0 for +z and positive angles toward +x. For example, (-1, 0, 0) gives -90 and (1, 0,
	/// 1) gives 45.
	/// </summary>
	static float Yaw( Vector3 v ) { return Mathf.Atan2( v.x, v.z ) / Mathf.Deg2Rad; }

	[Fact]
	public void SuspicionRisesNearAPlayerAndFallsWhenItHides()
	{
		AlienEnemy enemy = Alien( m_holder, 0, 0 );
		// The other tests' targets are snipers; here the spotter is the near one.
		GameObject spotter = Player( "PlayerSpotter", 0, 8, 180 );
		Player( "PlayerSniper", 0, -300, 0 );
		Run( 0.5f );
		// Half a second near the spotter must leave suspicion strictly between 0 and 1, still in
		// the search phase that the next assertion checks.
		Assert.InRange( enemy.ThinkSuspicion, 0.01f, 0.99f );
		// Below 1 the head sweeps its search pattern: yaw 20 degrees a second to the left first.
		Assert.Equal( -10, Yaw( enemy.LookAt.direction ), 0 );
		Assert.Equal( new List< AlienEnemy > { enemy }, AlienEnemy.EnemyList );

		Transform head = Head( enemy );
		int soundsAtOne = -1;
		// The loop runs at most 300 frames, 10 seconds, and stops once suspicion passes 2. The
		// sound count is sampled on the first frame above 1, so one sound must come by 1 and a
		// second by 2.
		for( int i = 0; i < 300 && enemy.ThinkSuspicion <= 2; ++i )
		{
			Host.Step( 1.0f / 30.0f );
			if( soundsAtOne < 0 && enemy.ThinkSuspicion > 1 )
				soundsAtOne = Sounds( head );
		}
		Assert.Equal( 1, soundsAtOne );
		Assert.Equal( 2, Sounds( head ) );
		// From 1 the head tracks the player's middle.
		Vector3 toPlayer = ( spotter.transform.position + new Vector3( 0, 3, 0 ) - head.position ).normalized;
		Assert.True( Vector3.Dot( enemy.LookAt.direction, toPlayer ) > 0.999f );

		// Far away behind a wall, facing away, the player is forgotten at 1 a second.
		Box( new Vector3( 0, 5, 20 ), new Vector3( 20, 30, 1 ) );
		spotter.transform.position = new Vector3( 0, 0, 40 );
		spotter.transform.rotation = Quaternion.identity;
		float before = enemy.ThinkSuspicion;
		Run( 0.5f );
		// With precision 1, xUnit rounds both values to one decimal. A start of 1.8 must therefore
		// read 1.3 after the half second.
		Assert.Equal( before - 0.5f, enemy.ThinkSuspicion, 1 );
	}

	[Fact]
	public void SightIsBlockedByLayers8And13Only()
	{
		foreach( int layer in new[] { 8, 13, 0 } )
		{
			// Fresh starts over on each pass, which is why the Nodesys is added again. The box at
			// z 6 then stands between the alien at the origin and the player.
			Fresh();
			Tagged( "Nodesys", "Nodesys" ).AddComponent< NodeSystem >();
			AlienEnemy enemy = Alien( null, 0, 0 );
			Player( "PlayerSniper", 0, 12, 180 );
			Box( new Vector3( 0, 5, 6 ), new Vector3( 10, 30, 1 ) ).layer = layer;
			Run( 1 );
			// A hidden player that would raise suspicion leaves it where it was.
			Assert.Equal( layer == 0, enemy.ThinkSuspicion > 0.1f );
		}
	}

	[Fact]
	public void SearchSweepsYawDownPitchUpYawUpPitchDown()
	{
		AlienEnemy enemy = Alien( m_holder, 0, 0 );
		enemy.m_maxSearchPitch = 10;
		// Each phase ends one frame after passing its limit.
		float[,] expected = { { 0.5f, -10, 0 }, { 1.5f, -20, 4.7f }, { 3, -1.2f, 10 }, { 4.5f, 20, 5.9f }, { 5.5f, 12.4f, 0 } };
		for( int i = 0; i < 5; ++i )
		{
			// Each call runs only the time left to the next row, because Time.time is already
			// where the previous row stopped. The steps are 1/32 of a second.
			Run( expected[ i, 0 ] - Time.time, 1.0f / 32.0f );
			Vector3 look = enemy.LookAt.direction;
			Assert.InRange( Yaw( look ) - expected[ i, 1 ], -0.5f, 0.5f );
			Assert.InRange( Mathf.Atan2( -look.y, Mathf.Sqrt( look.x * look.x + look.z * look.z ) ) / Mathf.Deg2Rad - expected[ i, 2 ], -0.5f, 0.5f );
		}
	}

	[Fact]
	public void CannonsAimAtTheLeadFromOneAndFireFromTwo()
	{
		AlienEnemy enemy = Alien( m_holder, 0, 0 );
		GameObject sniper = Player( "PlayerSniper", 0, 10, 180 );
		Vector3 velocity = new Vector3( 9, 0, 0 );
		sniper.rigidbody.velocity = velocity;
		Host.Step( 1.0f / 30.0f );
		List< Transform > cannons = new List< Transform >();
		foreach( Transform t in m_holder )
			if( t.name == "alienCannon" )
				cannons.Add( t );
		Transform head = Head( enemy );
		Assert.Equal( 2, cannons.Count );
		// Each cannon must be 3.3 units from the head. The sum check below puts the head at the
		// midpoint of the two, so they sit on opposite sides.
		Assert.Equal( 3.3f, ( cannons[ 0 ].position - head.position ).magnitude, 3 );
		Assert.Equal( 0, ( cannons[ 0 ].position + cannons[ 1 ].position - head.position * 2 ).magnitude, 3 );
		Assert.True( Vector3.Dot( cannons[ 0 ].forward, head.rotation * Quaternion.Euler( -90, 0, 90 ) * Vector3.forward ) > 0.9999f );

		Vector3 seen = sniper.transform.position + new Vector3( 0, 3, 0 );
		// The lead adds the sniper's velocity times the target's distance over 100, the shot speed
		// the end of the test asserts. For example, a point 10 units away is led by 9 × 0.1 = 0.9
		// along x. Both points are computed once, from the starting position.
		Vector3 lead = seen + velocity * ( seen.magnitude / 100 );
		while( enemy.ThinkSuspicion < 2 )
		{
			// No shot may exist before suspicion reaches 2. The aim check runs only from 1,
			// because below 1 the head is still searching.
			Assert.Empty( Spawned.All );
			Host.Step( 1.0f / 30.0f );
			if( enemy.ThinkSuspicion >= 1 )
				foreach( Transform c in cannons )
					Assert.True( Vector3.Dot( c.forward, ( lead - c.position ).normalized ) > 0.9999f );
		}
		Run( 1 );
		Assert.NotEmpty( Spawned.All );
		foreach( GameObject shot in Spawned.All )
			Assert.Equal( 100, shot.rigidbody.velocity.magnitude, 3 );
	}

	[Fact]
	public void AShotCoreKillsTheEnemyAndACommanderGlowsBlue()
	{
		AlienEnemy enemy = Alien( m_holder, 0, 0 );
		Host.Step( 0.1f );
		List< AlienCore > cores = Children< AlienCore >( enemy.transform );
		enemy.SetAsCommander();
		Color blue = new Color( 0.3f, 0.15f, 1.5f, 0.8f );
		Assert.Equal( 1.2f, enemy.transform.localScale.x, 4 );
		Same( new Color( 0.3f, 0.15f, 1.5f, 1.5f ), enemy.transform.Find( "lightCore" ).light.color );
		foreach( AlienCore core in cores )
			Same( blue, core.renderer.material.GetColor( "_TintColor" ) );

		cores[ 0 ].Shot = true;
		// Setting Shot a second time must not add a second spawn, since Assert.Single below
		// expects exactly one object.
		cores[ 0 ].Shot = true;
		cores[ 0 ].SetColor( Color.red );
		Assert.Equal( 0.3f, cores[ 0 ].transform.localScale.x, 4 );
		Same( new Color( 1, 0, 0, 0.8f * 0.3f ), cores[ 0 ].renderer.material.GetColor( "_TintColor" ) );

		Host.Step( 0.1f );
		Assert.Single( Spawned.All );
		Same( Head( enemy ).position, Spawned.All[ 0 ].transform.position );
		Transform cannon = m_holder.Find( "alienCannon" );
		Run( 0.15f, 0.1f );
		// Destroyed objects convert to false. The enemy and its cannon must therefore still exist
		// 0.15 seconds after the spawn and be gone 0.2 seconds later.
		Assert.True( enemy && cannon );
		Run( 0.2f, 0.1f );
		Assert.False( enemy || cannon );
		Assert.Empty( AlienEnemy.EnemyList );
	}

	[Fact]
	public void KillsFloorEverySuspicionUntilReset()
	{
		AlienEnemy watcher = Alien( m_holder, 0, 0 ), soldier = Alien( m_holder, 100, 0 ), commander = Alien( m_holder, -100, 0 );
		// The player stands 300 units away so that sight does not raise suspicion. Any rise in the
		// watcher comes from the kills alone.
		Player( "PlayerSniper", 0, 300, 0 );
		Host.Step( 0.1f );
		Assert.Equal( 0, watcher.ThinkSuspicion );
		Children< AlienCore >( soldier.transform )[ 0 ].Shot = true;
		Run( 0.2f, 0.1f );
		// A soldier's death must lift the watcher to 1.01, and a commander's death later to 1.75.
		// After ResetState, a second of decay must leave it between 1.0 and 1.6.
		Assert.Equal( 1.01f, watcher.ThinkSuspicion, 4 );
		commander.SetAsCommander();
		Children< AlienCore >( commander.transform )[ 0 ].Shot = true;
		Run( 0.2f, 0.1f );
		Assert.Equal( 1.75f, watcher.ThinkSuspicion, 4 );
		AlienEnemy.ResetState();
		Run( 1, 0.1f );
		Assert.InRange( watcher.ThinkSuspicion, 1.0f, 1.6f );
	}

	[Fact]
	public void PatrolHeadsFromTheNearestNodeToOneOfItsLinksAndOnWithoutTurningBack()
	{
		Transform nodes = GameObject.FindWithTag( "Nodesys" ).transform;
		List< cityWalkerNode > ring = new List< cityWalkerNode >();
		for( int i = 0; i < 5; ++i )
			ring.Add( Walker( nodes, 20 * Mathf.Cos( i * 72 * Mathf.Deg2Rad ), 20 * Mathf.Sin( i * 72 * Mathf.Deg2Rad ) ) );
		AlienEnemy enemy = Alien( m_holder, 40, 0 ), guard = Alien( m_holder, -40, -40 );
		enemy.m_isPatrolling = guard.m_isPatrolling = guard.m_borderPatrol = true;
		// The first frame takes ring[ 0 ] as the start and picks one of its links to head for.
		Host.Step( 1.0f / 30.0f );
		Vector3 first = enemy.transform.position;
		Run( 1 );
		Vector3 heading = enemy.transform.position - first;
		// The enemy starts at (40, 0), nearest to node 0. In its first second it must cover 7
		// units, along the direction to the first node it visits afterwards.
		Assert.Equal( 7, heading.magnitude, 2 );

		List< int > visits = new List< int >();
		for( int f = 0; f < 1200; ++f )
		{
			Host.Step( 1.0f / 30.0f );
			// A node counts as visited within 1 unit, and repeats of the same node are dropped.
			// The check below then forbids any A-B-A sequence, which would be turning back.
			int at = ring.FindIndex( n => ( n.GetPathPosition() - enemy.transform.position ).magnitude < 1 );
			if( at >= 0 && ( visits.Count == 0 || visits[ visits.Count - 1 ] != at ) )
				visits.Add( at );
		}
		Assert.NotEqual( 0, visits[ 0 ] );
		Assert.Contains( ring[ visits[ 0 ] ], ring[ 0 ].GetLinks() );
		Assert.True( Vector3.Dot( heading.normalized, ( ring[ visits[ 0 ] ].GetPathPosition() - first ).normalized ) > 0.999f );
		Assert.InRange( visits.Count, 6, 20 );
		for( int i = 2; i < visits.Count; ++i )
			Assert.NotEqual( visits[ i - 2 ], visits[ i ] );
		// The border-patrol guard must still stand where it was made after the whole 40 seconds.
		Assert.Equal( new Vector3( -40, 0, -40 ), guard.transform.position );
	}

	[Fact]
	public void SniperScopeGlintsEverySevenToTwentySeconds()
	{
		GameObject sniper = Make( "sniper" );
		Light glint = Make( "ScopeLight", sniper.transform ).AddComponent< Light >();
		sniper.AddComponent< SniperEnemy >();
		List< float > flashes = new List< float >();
		float last = 0, peak = 0;
		// 1200 steps of 0.05 seconds make 60 seconds. A flash is counted when the intensity rises
		// from exactly 0, and its peak must be 2.
		for( int f = 0; f < 1200; ++f )
		{
			Host.Step( 0.05f );
			if( last == 0 && glint.intensity > 0 )
				flashes.Add( Time.time );
			last = glint.intensity;
			peak = Mathf.Max( peak, last );
		}
		Assert.Equal( 2, peak, 4 );
		Assert.InRange( flashes.Count, 3, 9 );
		for( int i = 1; i < flashes.Count; ++i )
			Assert.InRange( flashes[ i ] - flashes[ i - 1 ], 6.6f, 20.5f );
	}
}

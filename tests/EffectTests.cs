/*
 * Exercises small effect components stepped by the test host. These are a one-shot sound that
 * follows its parent and destroys itself when its clip ends, a floating offset, a smoke trail
 * drawn with a LineRenderer, and a set of waving tentacle lines. Each test reads back transforms,
 * audio settings or line positions after fixed-size steps, so the timings in the assertions are
 * multiples of those step sizes. Smoke is the shared builder for the two smoke tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectTests : Level
{
	[Fact]
	public void OneShotSoundFollowsItsParentAndEndsWithItsClip()
	{
		GameObject parent = Make( "parent", null, 1, 2, 3 );
		// The clip has 50 samples at 100 Hz, so it lasts 0.5 s: the sound is still alive after 0.4
		// s and gone after 0.6 s.
		GameObject sound = SoundPlayer.playOneShot( AudioClip.Create( "clip", 50, 1, 100, false ), new Vector3( 1, 2, 4 ), parent.transform );
		AudioSource source = sound.audio;
		Assert.Equal( "Oneshot Sound", sound.name );
		Assert.True( source.isPlaying );
		Assert.Equal( new[] { 6, 50, 0.5f, 90, 1, 1 }, new[] { source.minDistance, source.maxDistance, source.dopplerLevel, source.spread, source.volume, source.pitch } );
		Assert.Equal( AudioRolloffMode.Logarithmic, source.rolloffMode );
		parent.transform.position = new Vector3( 11, 2, 3 );
		// The sound keeps its (0, 0, 1) offset from the parent, so it follows the parent's 10-unit
		// move on x.
		Same( new Vector3( 11, 2, 4 ), sound.transform.position );
		Run( 0.4f, 0.1f );
		Assert.True( sound );
		Run( 0.2f, 0.1f );
		Assert.False( sound );

		// Without an AudioSource only the component goes.
		GameObject plain = Make( "plain" );
		plain.AddComponent< KillOnSoundEnd >();
		Run( 0.2f, 0.1f );
		Assert.True( plain );
		Assert.Null( plain.GetComponent< KillOnSoundEnd >() );
	}

	[Fact]
	public void FloatSwingsEachAxisAroundItsStart()
	{
		GameObject parent = Make( "parent", null, 10, 0, 0 );
		Transform t = Make( "float", parent.transform, 10, 5, 0 ).transform;
		t.gameObject.AddComponent< floatEffect >();
		Vector3 min = Vector3.zero, max = Vector3.zero;
		// Six seconds of 0.05 s steps record, on each axis, the extremes of the offset from the
		// start local position (0, 5, 0); every axis should swing about one unit either way.
		for( int f = 0; f < 120; ++f )
		{
			Host.Step( 0.05f );
			Vector3 d = t.localPosition - new Vector3( 0, 5, 0 );
			min = new Vector3( Mathf.Min( min.x, d.x ), Mathf.Min( min.y, d.y ), Mathf.Min( min.z, d.z ) );
			max = new Vector3( Mathf.Max( max.x, d.x ), Mathf.Max( max.y, d.y ), Mathf.Max( max.z, d.z ) );
		}
		foreach( float v in new[] { min.x, min.y, min.z } )
			Assert.InRange( v, -1.1f, -0.8f );
		foreach( float v in new[] { max.x, max.y, max.z } )
			Assert.InRange( v, 0.8f, 1.1f );
	}

	static LineRenderer Smoke( float lifetime )
	{
		GameObject go = Make( "smoke", null, 0, 10, 0 );
		LineRenderer line = go.AddComponent< LineRenderer >();
		// The lifetime is set before the first step, so it holds from the start; the object starts
		// at (0, 10, 0).
		go.AddComponent< lineRendererSmoke >().m_lifetime = lifetime;
		return line;
	}

	[Fact]
	public void BurningSmokeLeavesARisingPointEveryTenthOfASecond()
	{
		LineRenderer line = Smoke( 1 );
		// Half a second at 32 steps per second leaves five points, one per tenth of a second.
		Run( 0.5f, 1.0f / 32 );
		Assert.Equal( 5, line.positions.Length );
		line.transform.position = new Vector3( 5, 10, 0 );
		Run( 1.5f, 1.0f / 32 );
		// A leading vertex at the object, then about ten points of the last second.
		Same( line.transform.position, line.positions[ 0 ] );
		Assert.InRange( line.positions.Length, 10, 12 );
		// The oldest point was laid at x 5 after the move and has risen 1.7 to 2 units above y 10
		// over nearly a second of life.
		Assert.Equal( 5, line.positions[ line.positions.Length - 1 ].x );
		Assert.InRange( line.positions[ line.positions.Length - 1 ].y, 11.7f, 12.0f );
		Same( Color.white, line.startColor );
		Assert.Equal( 0, line.endColor.a );
	}

	[Fact]
	public void SmokeExpiresOldestFirstAndFadesWhenItStopsBurning()
	{
		LineRenderer line = Smoke( 0.5f );
		Run( 1, 1.0f / 32 );
		// Starting at 2 skips the leading vertex; points further down the array are older and sit
		// higher.
		for( int i = 2; i < line.positions.Length; ++i )
			Assert.True( line.positions[ i ].y > line.positions[ i - 1 ].y );
		line.GetComponent< lineRendererSmoke >().m_burn = false;
		Host.Step( 1.0f / 32 );
		int points = line.positions.Length;
		float alpha = line.startColor.a;
		Run( 0.125f, 1.0f / 32 );
		// The newest point is a quarter of its life older: the trail's alpha drops by a quarter.
		Assert.Equal( alpha - 0.25f, line.startColor.a, 3 );
		Assert.InRange( line.positions.Length, 1, points - 1 );
		Run( 0.5f, 1.0f / 32 );
		// Another half second takes every point past its 0.5 s lifetime, so none remain.
		Assert.Empty( line.positions );
	}

	[Fact]
	public void TentaclesAreTenWavingLinesFromTheObject()
	{
		GameObject go = Make( "tentacles", null, 0, 10, 0 );
		// A child that the object holds at play start gives way to the ten tentacles.
		Make( "old", go.transform );
		go.AddComponent< tentacularEffect >();
		Host.Step( 0.1f );
		// The child that existed before the component is no longer counted, and exactly ten
		// children remain.
		Assert.Equal( 10, go.transform.childCount );
		List< LineRenderer > tentacles = Children< LineRenderer >( go.transform );
		Assert.Equal( 10, tentacles.Count );
		Vector3 tip = tentacles[ 3 ].positions[ 9 ];
		foreach( LineRenderer line in tentacles )
		{
			Assert.Equal( "Tentacle!", line.name );
			Assert.Equal( 10, line.positions.Length );
			// Each tentacle's first vertex lies at the object plus that tentacle's local offset,
			// which is about 0.07 long.
			Same( go.transform.position + line.transform.localPosition, line.positions[ 0 ] );
			Assert.InRange( line.transform.localPosition.magnitude, 0.069f, 0.071f );
		}
		Run( 0.5f, 0.1f );
		// The fourth tentacle's tip moves more than 0.1 in half a second, which shows the waving.
		Assert.True( ( tentacles[ 3 ].positions[ 9 ] - tip ).magnitude > 0.1f );
	}
}

/*
 * Drives three camera behaviours through fixed host steps and checks what they produce. The first
 * is an overview camera that orbits and then pans along a walker link. The second is an
 * environment updater that sets the lights, sky and fog from the time of day, and the third is a
 * pusher that tilts the camera from input axes. Each test builds its scene with the Level helpers,
 * steps the host, and reads back transforms, light colours and render settings. The first test
 * records the order of camera modes in a string, so the sequence of phases is checked as well as
 * each frame's values.
 */
using UnityEngine;
using Xunit;

public class CameraTests : Level
{
	[Fact]
	public void OverviewOrbitsThenPansAlongAWalkerLink()
	{
		Ground();
		Transform nodes = Tagged( "Nodesys", "Nodesys" ).transform;
		Walker( nodes, 0, 0 );
		Walker( nodes, 100, 0 );
		Crowd( out _ );
		Camera camera = Make( "overview" ).AddComponent< Camera >();
		camera.gameObject.AddComponent< worldCameraPanner >();

		// This seed takes both pans: top-down (P) and low with a shrinking field of view (H).
		Random.seed = 5;
		// modes gets one letter per run of frames in the same mode, so orbit frames followed by a
		// top-down pan give "OP"; lastX and lastFov carry the previous frame's values for the
		// checks made on a mode change.
		string modes = "";
		float lastX = 0, lastFov = 0;
		for( int f = 0; f < 400; ++f )
		{
			Host.Step( 0.1f );
			Vector3 p = camera.transform.position;
			// The mode is read from the camera alone: a field of view of 50 marks the orbit,
			// otherwise a height above 50 marks the top-down pan (at 70) and anything lower marks
			// the low pan (at 15).
			char mode = camera.fieldOfView == 50 ? 'O' : p.y > 50 ? 'P' : 'H';
			if( mode == 'O' )
			{
				// In orbit the camera stays 300 units from the origin.
				Assert.Equal( 300, p.magnitude, 2 );
				// Back to the orbit only at 95 % of the link.
				if( modes.Length > 0 && modes[ modes.Length - 1 ] != 'O' )
					Assert.InRange( Mathf.Min( lastX, 100 - lastX ), 0, 5.1f );
			}
			else
			{
				// During either pan the camera stays on the link between the walkers at x 0 and x
				// 100, on z 0.
				Assert.InRange( p.x, 0, 100 );
				Assert.Equal( 0, p.z, 3 );
				Assert.Equal( mode == 'P' ? 70 : 15, p.y, 3 );
				if( mode == 'P' )
					Assert.Equal( -1, camera.transform.forward.y, 3 );
				else if( modes[ modes.Length - 1 ] == 'H' )
					Assert.True( camera.fieldOfView < lastFov );
			}
			if( modes.Length == 0 || modes[ modes.Length - 1 ] != mode )
				modes += mode;
			lastX = p.x;
			lastFov = camera.fieldOfView;
		}
		// The pattern needs an orbit before every pan and never two pans in a row; the Contains
		// checks make sure both pan kinds occur within the 400 steps of 0.1 s.
		Assert.Matches( "^(O[PH])+O?$", modes );
		Assert.Contains( "OH", modes );
		Assert.Contains( "OP", modes );
	}

	[Fact]
	public void TimeOfDayLightsTheSkyAndTheFog()
	{
		Camera camera = Tagged( "camera", "MainCamera" ).AddComponent< Camera >();
		GameObject go = Make( "environment" );
		worldEnvironmentUpdater world = go.AddComponent< worldEnvironmentUpdater >();
		world.m_lightSun = Make( "sun", go.transform ).AddComponent< Light >();
		world.m_lightSecondaryWarm = Make( "warm", go.transform ).AddComponent< Light >();
		world.m_lightSecondaryCold = Make( "cold", go.transform ).AddComponent< Light >();
		// At noon the sun is high and white; at midnight it is out and the sky is the night's;
		// near the horizon, dawn and dusk tint the sun and the sky.
		Color night = world.m_skyColorNight;
		var cases = new[] {
			new { time = 1200f, sun = 0.6f, sunColor = Color.white, sky = world.m_skyColor, warm = 0.3f, cold = 0.1f },
			new { time = 0f, sun = 0f, sunColor = world.m_sunColorDawn, sky = night, warm = 0.05f, cold = 0.3f },
			new { time = 600f, sun = 0.039f, sunColor = world.m_sunColorDawn, sky = night * 0.5f + world.m_sunColorDawn, warm = 0.05f, cold = 0.3f },
			new { time = 1800f, sun = 0.039f, sunColor = world.m_sunColorDusk, sky = night * 0.5f + world.m_sunColorDusk, warm = 0.05f, cold = 0.3f } };
		foreach( var c in cases )
		{
			// One step after setting the time lets the updater apply it before the values are
			// read.
			world.m_timeOfDay = c.time;
			Host.Step( 0.1f );
			Assert.Equal( c.sun, world.m_lightSun.intensity, 3 );
			Same( c.sunColor, world.m_lightSun.color );
			Same( c.sky, camera.backgroundColor );
			Assert.Equal( c.warm, world.m_lightSecondaryWarm.intensity, 3 );
			Assert.Equal( c.cold, world.m_lightSecondaryCold.intensity, 3 );
			Same( world.m_warmColor, world.m_lightSecondaryWarm.color );
			Same( c.sky, RenderSettings.fogColor );
			// Ambient light is the sky colour scaled by the distance of the sun's intensity from
			// 0.4, times 0.125: at noon 0.2 * 0.125 = 0.025, at midnight 0.4 * 0.125 = 0.05.
			Same( c.sky * ( Mathf.Abs( 0.4f - c.sun ) * 0.125f ), RenderSettings.ambientLight );
			Assert.True( RenderSettings.fog && RenderSettings.fogMode == FogMode.Linear );
			Assert.Equal( new[] { 10f, 1000f }, new[] { RenderSettings.fogStartDistance, RenderSettings.fogEndDistance } );
		}
		// The warm light keeps a fixed rotation offset from the sun, checked once after the last
		// case.
		Same( world.m_lightSun.transform.rotation * Quaternion.Euler( -104, 13, 13 ) * Vector3.forward, world.m_lightSecondaryWarm.transform.forward );
	}

	[Fact]
	public void TurnAndMoveInputTiltTheCameraInTwoStages()
	{
		GameObject go = Make( "camera" );
		go.transform.rotation = Quaternion.Euler( 0, 30, 0 );
		go.AddComponent< cameraPusher >();
		Host.SetAxis( "MoveX", 1 );
		Host.SetAxis( "TurnX_JS", 0.2f );
		Host.Step( 0.01f );
		// The target (5, 1) is closed by a fifth, then the tilt moves at most 40 degrees a second.
		Vector3 push = new Vector3( 5, 1, 0 ).normalized * 0.4f;
		// A fifth of (5, 1) is (1, 0.2), about 1.02 degrees, more than the 0.4 degrees allowed in
		// 0.01 s, so the tilt is capped at 0.4 along that direction.
		Same( Quaternion.Euler( 0, 30, 0 ) * Quaternion.Euler( push ) * Vector3.forward, go.transform.forward );
		// The scaled turn reading is 1, while the unscaled one keeps the joystick's 0.2.
		Assert.Equal( 1, InputUtil.TurnInputX, 4 );
		Assert.Equal( 0.2f, InputUtil.TurnInputX_NoScale, 4 );
		// Three more 0.01 s steps bring the tilt to the full target (5, 1).
		Run( 3, 0.01f );
		Same( Quaternion.Euler( 0, 30, 0 ) * Quaternion.Euler( 5, 1, 0 ) * Vector3.forward, go.transform.forward );

		Host.SetAxis( "TurnY", 1 );
		Host.SetAxis( "TurnY_JS", 0.5f );
		// The joystick axis is scaled by the 0.01 s step and 50 before the sum is multiplied by 5:
		// (1 + 0.25) * 5 = 6.25.
		Assert.Equal( ( 1 + 0.5f * 0.01f * 50 ) * 5, InputUtil.TurnInputY, 4 );
		Assert.Equal( 0.75f, InputUtil.TurnInputY_NoScale, 4 );
		Run( 3, 0.01f );
		// The Y input lowers the x tilt target by 3.75, from 5 to 1.25, and three steps reach it.
		Same( Quaternion.Euler( 0, 30, 0 ) * Quaternion.Euler( 5 - 3.75f, 1, 0 ) * Vector3.forward, go.transform.forward );
	}
}

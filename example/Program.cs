/*
 * Runs a short headless session of the game. BuildTitle and BuildTester1 put each level together
 * from named game objects and components. Main registers both builders with Host under the names
 * in s_levels, loads the first level, and then advances Host one thirtieth of a second per frame.
 * The Fire axis is scripted to be held between 1.0 and 1.2 seconds. The loop stops 20 seconds
 * after the level at index 1 is first seen as loaded. Report prints a status line built from the
 * transition's text, objects found by tag, the enemy list and s_sun.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the title screen into the level "Tester1" on the engine stand-in. Engine scenes are not
/// files here, so both levels are built in code from plain placeholder objects.
/// </summary>
public static class Program
{
	/// <summary>
	/// Report names the level by indexing this array with Application.loadedLevel, so the order
	/// here must match the order in which Main adds the levels.
	/// </summary>
	static readonly string[] s_levels = { "Title", "Tester1" };
	/// <summary>
	/// Set by BuildTester1 and read by Report. Until Tester1 is built, or once the light is
	/// destroyed, its bool conversion is false and Report leaves the sun out.
	/// </summary>
	static Light s_sun;

	/// <summary>
	/// The parent is set before the position. The parent setter keeps the world pose and the
	/// position setter converts to local, so the given position is always a world position. The tag
	/// defaults to the same "Untagged" value a new GameObject has.
	/// </summary>
	static GameObject Make( string name, Transform parent, Vector3 position, string tag = "Untagged" )
	{
		GameObject go = new GameObject();
		go.name = name;
		go.tag = tag;
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static void BuildTitle()
	{
		Make( "camera", null, new Vector3( 0, 0, -10 ), "MainCamera" ).AddComponent< Camera >();

		GameObject transition = Host.Prefab();
		transition.name = "transition";
		// LoadingText finds the transition by this tag. FindWithTag skips it while it is inactive
		// or destroyed, and the text then reads as empty.
		transition.tag = "Transition";
		transition.AddComponent< loadScreen >();
		Make( "sprite", transition.transform, Vector3.zero ).AddComponent< SpriteRenderer >();
		// LoadingText looks this child up by the name "text" and reads its TextMesh, so both the
		// name and the component must stay.
		Make( "text", transition.transform, Vector3.zero ).AddComponent< TextMesh >();
		Make( "background0", transition.transform, Vector3.zero );
		Make( "background1", transition.transform, Vector3.zero );
		Make( "menu", null, Vector3.zero ).AddComponent< menuStartLogic >().m_transitionPrefab = transition;

		Make( "rifle", null, new Vector3( 0, 0, 5 ) ).AddComponent< rifleBeautyRotate >();
	}

	static void BuildTester1()
	{
		GameObject ground = Make( "ground", null, new Vector3( 0, -1, 0 ) );
		ground.layer = 8;
		// Raycast uses the lossy scale times the default unit box. That gives half extents of 300,
		// 1 and 300 around (0, -1, 0), so the top face lies at y 0 and the box spans x and z from
		// -300 to 300.
		ground.transform.localScale = new Vector3( 600, 2, 600 );
		ground.AddComponent< BoxCollider >();

		// Three walker nodes on a line that the alien patrols, each seeing the other two.
		GameObject nodesys = Make( "nodesys", null, Vector3.zero, "Nodesys" );
		nodesys.AddComponent< NodeSystem >();
		Transform walkerNodes = Make( "walkerNodes", nodesys.transform, Vector3.zero ).transform;
		for( int i = 0; i < 3; ++i )
			Make( "walkerNode", walkerNodes, new Vector3( -60 + 60 * i, 2, 0 ) ).AddComponent< cityWalkerNode >();
		Transform enemyNodes = Make( "enemyNodes", nodesys.transform, Vector3.zero ).transform;
		Make( "enemyNode", enemyNodes, new Vector3( -30, 2, 20 ) ).AddComponent< enemyPathNode >();
		Make( "enemyNode", enemyNodes, new Vector3( 30, 2, 20 ) ).AddComponent< enemyPathNode >();
		// The rectangle starts at (-100, -50) with size 200 by 100, so it covers x -100 to 100 and
		// -50 to 50 on its second axis. Its centre is (0, 0), and it encloses all five nodes.
		Make( "area", nodesys.transform, Vector3.zero ).AddComponent< citySimulationArea >().m_simulationArea = new Rect( -100, -50, 200, 100 );

		GameObject walker = Host.Prefab();
		walker.name = "walker";
		walker.AddComponent< BoxCollider >();
		// Report finds this object by the "Citysys" tag and asks its walkerActors for a count. The
		// walker count therefore appears only while this level is loaded.
		Make( "citysys", null, Vector3.zero, "Citysys" ).AddComponent< walkerActors >().m_walkerPrefab = walker;

		// The player stands beside the patrol line, facing west along it.
		GameObject player = Make( "player", null, new Vector3( 30, 0, 3 ), "PlayerSniper" );
		// Turning forward by -90 degrees about y gives (-1, 0, 0), which points toward the nodes
		// at x 0 and -60.
		player.transform.rotation = Quaternion.Euler( 0, -90, 0 );
		player.AddComponent< Rigidbody >();
		player.AddComponent< PlayerSniper_Movement >();
		player.AddComponent< PlayerSniper_Stealth >();
		// Because Make takes world positions, the camera ends up with local position (0, 6, 0), 6
		// units above the player. The rifle below ends up 5 units above. The player's yaw does not
		// change an offset along y.
		GameObject camera = Make( "camera", player.transform, new Vector3( 30, 6, 3 ), "MainCamera" );
		camera.AddComponent< Camera >();
		camera.AddComponent< cameraPusher >();
		Make( "Rifle", player.transform, new Vector3( 30, 5, 3 ) ).AddComponent< PlayerSniper_Rifle >();

		GameObject projectile = Host.Prefab();
		projectile.name = "projectile";
		projectile.AddComponent< Rigidbody >();
		GameObject cannon = Host.Prefab();
		cannon.name = "cannon";
		enemyCannon cannonScript = cannon.AddComponent< enemyCannon >();
		cannonScript.m_projectile = projectile;
		// AudioClip.Create sets the length to samples divided by frequency: 22050 / 44100 gives a
		// 0.5 second fire clip. The alert clip below is 44100 / 44100, which is 1 second.
		cannonScript.m_fireSound = AudioClip.Create( "fire", 22050, 1, 44100, false );
		GameObject destroyEffect = Host.Prefab();
		destroyEffect.name = "destroyEffect";

		GameObject alien = Make( "alien", Make( "aliens", null, Vector3.zero ).transform, new Vector3( -70, 0, 0 ) );
		// The calls run innermost first: the root is made under the alien, the neck under the
		// root, and the head under the neck. Their world heights are 4, 7 and 8.
		Transform head = Make( "boneHead", Make( "boneNeck", Make( "boneRoot", alien.transform, new Vector3( -70, 4, 0 ) ).transform, new Vector3( -70, 7, 0 ) ).transform, new Vector3( -70, 8, 0 ) ).transform;
		// The head bone's up axis looks forward, its x axis down and its z axis left.
		head.localRotation = Quaternion.Euler( 0, -90, -90 );
		for( int i = 0; i < 3; ++i )
		{
			// For i = 0, 1 and 2 the cores sit at x -71, -70 and -69, 3 units up. The Renderer
			// creates its Material on first access, so the tint is stored on a new material for
			// each core.
			GameObject core = Make( "core", alien.transform, new Vector3( -70 + i - 1, 3, 0 ) );
			core.AddComponent< Renderer >().material.SetColor( "_TintColor", new Color( 1, 0.3f, 0.1f, 0.8f ) );
			core.AddComponent< AlienCore >();
		}
		Make( "lightCore", alien.transform, new Vector3( -70, 3, 0 ) ).AddComponent< Light >();
		// AddComponent passes "Awake" to Host.Send right away for an object that is not a prefab.
		// That happens before the fields below are set.
		AlienEnemy enemy = alien.AddComponent< AlienEnemy >();
		enemy.m_isPatrolling = true;
		enemy.m_cannonType = cannon;
		enemy.m_destroyEffect = destroyEffect;
		enemy.m_alertSound = AudioClip.Create( "alert", 44100, 1, 44100, false );

		GameObject sniper = Make( "sniper", null, new Vector3( 100, 30, 100 ) );
		// The child keeps the name "ScopeLight", the same name
		// SniperScopeGlintsEverySevenToTwentySeconds builds its sniper with.
		Make( "ScopeLight", sniper.transform, new Vector3( 100, 31, 100 ) ).AddComponent< Light >();
		sniper.AddComponent< SniperEnemy >();

		GameObject environment = Make( "environment", null, Vector3.zero );
		Light[] lights = new Light[ 3 ];
		for( int i = 0; i < 3; ++i )
			lights[ i ] = Make( "light", environment.transform, Vector3.zero ).AddComponent< Light >();
		worldEnvironmentUpdater updater = environment.AddComponent< worldEnvironmentUpdater >();
		// The chained assignment makes the first light both the updater's sun and the s_sun that
		// Report prints.
		updater.m_lightSun = s_sun = lights[ 0 ];
		updater.m_lightSecondaryWarm = lights[ 1 ];
		updater.m_lightSecondaryCold = lights[ 2 ];

		Make( "float", null, new Vector3( 0, 20, 0 ) ).AddComponent< floatEffect >();
		GameObject smoke = Make( "smoke", null, new Vector3( 20, 10, 20 ) );
		smoke.AddComponent< LineRenderer >();
		smoke.AddComponent< lineRendererSmoke >();
		Make( "tentacles", null, new Vector3( -20, 10, 20 ) ).AddComponent< tentacularEffect >();
	}

	public static void Main()
	{
		// A fixed seed makes every UnityEngine.Random draw repeat from run to run, so the printed
		// lines repeat too.
		UnityEngine.Random.seed = 1;
		Host.AddLevel( s_levels[ 0 ], BuildTitle );
		Host.AddLevel( s_levels[ 1 ], BuildTester1 );
		Host.LoadLevel( s_levels[ 0 ] );

		// Thirty frames make one second, which is why Report is called on every 30th frame.
		const float dt = 1.0f / 30.0f;
		// A negative value means level 1 has not been seen yet. If it loads at 3.0 seconds, the
		// loop runs until Time.time reaches 23.0.
		float loadedAt = -1.0f;
		string lastText = "";
		for( int frame = 1; loadedAt < 0.0f || Time.time < loadedAt + 20.0f; ++frame )
		{
			// A player presses Fire for a moment, one second in.
			Host.SetAxis( "Fire", Time.time >= 1.0f && Time.time < 1.2f ? 1.0f : 0.0f );
			Host.Step( dt );
			// Only the first frame on level 1 records the time, so later frames do not push the
			// end of the run back.
			if( loadedAt < 0.0f && Application.loadedLevel == 1 )
				loadedAt = Time.time;
			// A line once a second, and one each time the loading text changes, so its typing shows.
			string text = LoadingText();
			// lastText starts empty, so the empty text shown before any transition exists prints
			// nothing until frame 30.
			if( frame % 30 == 0 || text != lastText )
				Report( text );
			lastText = text;
		}
	}

	static string LoadingText()
	{
		GameObject transition = GameObject.FindWithTag( "Transition" );
		// A missing or inactive transition gives an empty string. A transition that has no child
		// named "text" makes Find return null.
		return transition ? transition.transform.Find( "text" ).GetComponent< TextMesh >().text : "";
	}

	static void Report( string text )
	{
		// The time is right-aligned in five characters with one decimal. At 3 seconds on the title
		// level, the line starts "  3.0s Title".
		string line = string.Format( "{0,5:F1}s {1}", Time.time, s_levels[ Application.loadedLevel ] );
		if( text.Length > 0 )
			line += "  text \"" + text + "\"";
		GameObject citysys = GameObject.FindWithTag( "Citysys" );
		if( citysys )
			line += "  walkers near camera " + citysys.GetComponent< walkerActors >().GetWalkerCountNearCamera( 50.0f );
		foreach( AlienEnemy enemy in AlienEnemy.EnemyList )
			line += string.Format( "  alien suspicion {0:F2} at {1}", enemy.ThinkSuspicion, enemy.transform.position );
		if( s_sun )
			line += string.Format( "  sun {0:F2}", s_sun.intensity );
		Console.WriteLine( line );
	}
}

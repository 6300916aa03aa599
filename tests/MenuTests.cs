/*
 * Tests the title menu and the loading transition. The menu spawns one transition on enough input
 * and then loads the next level. The transition types its text, follows the main camera across a
 * level load and removes itself on a fixed schedule. Transition builds the transition object and
 * its components, MainCamera builds a tagged camera at a given x and field of view, and Text reads
 * the TextMesh. Each level is registered with Host.AddLevel as a builder that runs when the level
 * loads.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Level
{
	// The transition prefab with the children that loadScreen finds.
	static GameObject Transition( Transform parent )
	{
		// A null parent makes the object through Host.Prefab; otherwise it is made under the
		// parent.
		GameObject go = parent == null ? Host.Prefab() : Make( "transition", parent );
		foreach( string child in new[] { "sprite", "text", "background0", "background1" } )
			Make( child, go.transform );
		go.transform.Find( "sprite" ).gameObject.AddComponent< SpriteRenderer >();
		go.transform.Find( "text" ).gameObject.AddComponent< TextMesh >();
		go.AddComponent< Spawned >();
		go.AddComponent< loadScreen >();
		return go;
	}

	static Camera MainCamera( float x, float fieldOfView )
	{
		Camera camera = Tagged( "camera", "MainCamera" ).AddComponent< Camera >();
		camera.transform.position = new Vector3( x, 2, 0 );
		camera.transform.rotation = Quaternion.Euler( 0, 90, 0 );
		camera.fieldOfView = fieldOfView;
		return camera;
	}

	static string Text( GameObject transition )
	{ return transition.transform.Find( "text" ).GetComponent< TextMesh >().text; }

	[Fact]
	public void SizeableInputStartsTheTransitionOnceAndLoadsTester1()
	{
		Host.AddLevel( "Title", () => { MainCamera( 0, 60 ); Make( "menu" ).AddComponent< menuStartLogic >().m_transitionPrefab = Transition( null ); } );
		Host.AddLevel( "Tester1", () => MainCamera( 0, 60 ) );
		Host.LoadLevel( "Title" );
		Host.SetAxis( "Vertical", 1 );
		// Vertical and Aim alone do not start the transition within 0.5 s; adding Fire does.
		Host.SetAxis( "Aim", -0.8f );
		Run( 0.5f );
		Assert.Empty( Spawned.All );
		Host.SetAxis( "Fire", 0.4f );
		Run( 0.7f );
		Assert.Single( Spawned.All );
		// Level 0 is still loaded after 0.7 s and level 1 after another 0.2 s, and the single
		// spawned transition stays through the load.
		Assert.Equal( 0, Application.loadedLevel );
		Run( 0.2f );
		Assert.Single( Spawned.All );
		Assert.Equal( 1, Application.loadedLevel );
	}

	[Fact]
	public void TransitionSwishesInTypesSurvivesTheLoadAndLeaves()
	{
		GameObject transition = null;
		Host.AddLevel( "a", () => { MainCamera( 0, 60 ); transition = Transition( Make( "holder" ).transform ); } );
		Host.AddLevel( "b", () => MainCamera( 50, 90 ) );
		Host.LoadLevel( "a" );
		// Right after the load the transition no longer has its holder as parent.
		Assert.Null( transition.transform.parent );
		Run( 0.25f, 1.0f / 32 );
		// The text gains a letter every quarter second: L at 0.25 s, LOA at 0.75 s.
		Assert.Equal( "L", Text( transition ) );
		Run( 0.5f, 1.0f / 32 );
		Assert.Equal( "LOA", Text( transition ) );
		Assert.Equal( new Vector3( 0, 0, 0.25f ), transition.transform.Find( "background1" ).localPosition );
		Assert.Equal( Vector3.one, transition.transform.Find( "sprite" ).localScale );
		// It sits 0.9 units ahead of the camera at (0, 2, 0), which looks along +x, with a scale
		// of 0.4 at a 60 degree field of view.
		Same( new Vector3( 0.9f, 2, 0 ), transition.transform.position );
		Assert.Equal( 0.4f, transition.transform.localScale.x, 4 );

		Application.LoadLevel( "b" );
		Run( 2.0f / 32, 1.0f / 32 );
		Assert.True( transition );
		Same( new Vector3( 50.9f, 2, 0 ), transition.transform.position );
		// After the load it follows the new camera at x 50, and its scale becomes 0.4 / tan 30
		// degrees, about 0.693.
		Assert.Equal( 0.4f / Mathf.Tan( 30 * Mathf.Deg2Rad ), transition.transform.localScale.x, 4 );
		loadScreen screen = transition.GetComponent< loadScreen >();
		// Steps until Faded turns false, at most 40 steps, then one more step so the text is
		// complete.
		for( int f = 0; f < 40 && screen.Faded; ++f )
			Host.Step( 1.0f / 32 );
		Host.Step( 1.0f / 32 );
		Assert.Equal( "LOADING", Text( transition ) );
		Run( 0.15f, 1.0f / 32 );
		// The text clears within 0.15 s, and the object is gone between 3.95 s and 4.1 s after
		// that.
		Assert.Equal( "", Text( transition ) );
		Run( 3.8f, 1.0f / 32 );
		Assert.True( transition );
		Run( 0.15f, 1.0f / 32 );
		Assert.False( transition );
	}

	[Fact]
	public void TransitionSits4Point5SecondsAndALoadCutsItTo4()
	{
		// -1 means no load; a load at 2 s shortens the sit, while a load at 5 s comes too late to
		// change it.
		foreach( float loadAt in new[] { -1.0f, 2.0f, 5.0f } )
		{
			Fresh();
			GameObject transition = null;
			Host.AddLevel( "a", () => { MainCamera( 0, 60 ); transition = Transition( null ); } );
			Host.AddLevel( "b", () => MainCamera( 0, 60 ) );
			Host.LoadLevel( "a" );
			// Each case starts from Fresh() and works on its own instantiated copy of the
			// transition.
			transition = (GameObject) Object.Instantiate( transition );
			loadScreen screen = transition.GetComponent< loadScreen >();
			float fadeOut = 0;
			for( int f = 0; f < 300 && fadeOut == 0; ++f )
			{
				if( loadAt > 0 && Mathf.Abs( Time.time - loadAt ) < 0.01f )
					Application.LoadLevel( "b" );
				Host.Step( 1.0f / 32 );
				// Checking only after 1 s skips the fade-in, so fadeOut records when Faded first
				// turns false after it.
				if( Time.time > 1 && !screen.Faded )
					fadeOut = Time.time;
			}
			// Faded from 0.75 s; a load cuts the sit to at most 0.5 s more, never lengthening it.
			float expected = loadAt == 2 ? 2.5f : 5.25f;
			Assert.InRange( fadeOut, expected, expected + 0.1f );
		}
	}

	[Fact]
	public void MenuRifleSpinsAndSwings()
	{
		GameObject rifle = Make( "rifle" );
		rifle.AddComponent< rifleBeautyRotate >();
		Run( 2, 0.25f );
		// Two seconds in 0.25 s steps leave a z rotation of 90 and a z position of 11 * cos 0.2.
		Assert.Equal( 90, rifle.transform.localRotation.eulerAngles.z, 2 );
		Assert.Equal( Mathf.Cos( 0.2f ) * 11, rifle.transform.localPosition.z, 4 );
	}
}

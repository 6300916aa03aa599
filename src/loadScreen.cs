/*
 * A loading overlay that survives scene loads and follows the main camera each LateUpdate. First
 * m_swishValue counts down from 0.75 while two backgrounds swing in, LOADING types out and a
 * sprite pops in. Once Faded holds, it waits. Then m_swishValue counts up while everything swings
 * away, and the object destroys itself. menuStartLogic polls Faded before loading a level.
 */
using System;
using UnityEngine;

/// <summary>
/// This script is a bit mess and quite hacked. Good for effect.
/// </summary>
public class loadScreen : MonoBehaviour
{
	private Transform m_background0, m_background1;
	private TextMesh m_textMesh;
	private SpriteRenderer m_spriteRenderer;
	private Camera m_camera;

	private int m_startLevel;

	private float m_swishValue;
	private float m_textTypeTimer;
	private float m_spriteSizer;
	private float m_sittime;

	private bool m_fadeOut;

	public bool Faded
	{ get { return ( !m_fadeOut && m_swishValue < 0.01f ); } }

	
	void Start ()
	{
		// Needs children named sprite, text, background0 and background1. The sprite starts hidden
		// at scale zero and the backgrounds start offset.
		m_spriteRenderer = transform.Find( "sprite" ).GetComponent< SpriteRenderer >();
		m_spriteRenderer.transform.localScale = Vector3.zero;

		m_textMesh = transform.Find( "text" ).GetComponent< TextMesh >();
		m_textMesh.text = String.Empty;

		m_background0 = transform.Find( "background0" );
		m_background1 = transform.Find( "background1" );
		
		m_background0.localPosition = new Vector3( -20.0f, -20.0f, 0.0f );
		m_background1.localPosition = new Vector3( -20.0f, -20.0f, 0.0f );

		// Recording the level at spawn lets LateUpdate detect that a new level has loaded.
		m_startLevel = Application.loadedLevel;

		m_camera = null;

		m_swishValue = 0.75f;
		m_textTypeTimer = 0.0f;
		m_spriteSizer = 0.0f;
		m_sittime = 0.0f;

		m_fadeOut = false;
	}


	void Awake()
	{
		// Detaching first makes the object a root, which DontDestroyOnLoad requires.
		transform.parent = null;
		DontDestroyOnLoad( gameObject );
	}

	void LateUpdate()
	{

		if( m_camera == null )
		{
			// Checked every frame: when a level load destroys the camera, Unity's null comparison
			// triggers a new lookup.
			m_camera = GameObject.FindWithTag( "MainCamera" ).camera;
		}

		// Ratio of this camera's half-FOV tangent to a 60-degree camera's, which keeps the overlay
		// the same size on screen. A 60-degree camera gives 1.
		float defaultSize = Mathf.Tan( ( m_camera.fieldOfView * 0.5f ) * Mathf.Deg2Rad ) / Mathf.Tan( 60.0f * 0.5f * Mathf.Deg2Rad );

		transform.parent = null;
		transform.rotation = m_camera.transform.rotation;
		transform.position = m_camera.transform.position + transform.rotation * new Vector3( 0.0f, 0.0f, 0.90f );
		transform.localScale = Vector3.one * defaultSize * 0.4f;

		if( !m_fadeOut )
		{

			// The countdown lasts 0.75 s. At 0 both backgrounds sit at rest with no rotation.
			m_swishValue = Mathf.Max( 0.0f, m_swishValue - Time.deltaTime );
			m_background0.localPosition = new Vector3( -8.0f * m_swishValue, 12.0f * m_swishValue, 0.25f );
			m_background0.localRotation = Quaternion.Euler( 0.0f, 0.0f, 45.0f * m_swishValue );
			
			m_background1.localPosition = new Vector3( 8.0f * m_swishValue, -12.0f * m_swishValue, 0.25f );
			m_background1.localRotation = Quaternion.Euler( 0.0f, 0.0f, 45.0f * m_swishValue );

			if( m_swishValue < 0.75f )
			{
				m_textTypeTimer += Time.deltaTime;
				if( m_textTypeTimer > 0.2f )
				{
					// Adds one letter every 0.2 s, and the carried-over time is capped at 0.2.
					m_textTypeTimer = Mathf.Min( 0.2f, m_textTypeTimer - 0.2f );
					m_textMesh.text = TextLerp( m_textMesh.text, "LOADING" );
				}
			}

			if( m_swishValue < 0.5f )
			{
				m_spriteSizer = Mathf.Min( 1.0f, m_spriteSizer + 2.0f * Time.deltaTime );
				// Overshooting pop: at s=0.5 the scale is 0.5 + 0.5·sin(1.2)·1.1 ≈ 1.01, and it
				// settles at exactly 1 when s reaches 1 after 0.5 s.
				m_spriteRenderer.transform.localScale = Vector3.one * ( m_spriteSizer + ( 1.0f - m_spriteSizer ) * Mathf.Sin( m_spriteSizer * 2.4f ) * 1.1f );
			}

			if( Faded )
			{
				// Frame time is capped at 0.5 s so one long loading frame cannot skip the wait.
				// Fade-out starts after 4.5 s, or about 0.5 s after a new level is detected,
				// because m_sittime jumps to 4.
				m_sittime += Mathf.Min( Time.deltaTime, 0.5f );
				if( m_sittime > 4.5f )
					m_fadeOut = true;
				if( Application.loadedLevel != m_startLevel )
					m_sittime = Mathf.Max( m_sittime, 4.0f );
			}
		}
		else
		{

			// Counts up from near zero. The text vanishes after 0.1 s, the sprite shrinks after
			// 0.25 s, and the object is destroyed after about 4 s.
			m_swishValue += Time.deltaTime;
			m_background0.localPosition = new Vector3( -5.0f * m_swishValue, -12.0f * m_swishValue, 0.25f );
			m_background0.localRotation = Quaternion.Euler( 0.0f, 0.0f, 45.0f * -m_swishValue );

			m_background1.localPosition = new Vector3( 5.0f * m_swishValue, 12.0f * m_swishValue, 0.25f );
			m_background1.localRotation = Quaternion.Euler( 0.0f, 0.0f, 45.0f * -m_swishValue );

			if( m_swishValue > 0.1f )
				m_textMesh.text = String.Empty;
			else
				m_textMesh.text = "LOADING";

			if( m_swishValue > 0.25f )
			{
				m_spriteSizer = Mathf.Max( 0.0f, m_spriteSizer - 3.0f * Time.deltaTime );
				// SmoothStep from 1 to -1 at t = 0.5 - s/2: s=1 gives scale 1 and s=0 gives 0.
				m_spriteRenderer.transform.localScale = Vector3.one * Mathf.SmoothStep( 1.0f, -1.0f, 0.5f - m_spriteSizer * 0.5f );
			}

			if( m_swishValue > 4.0f )
				Destroy( gameObject );

		}

	}

	/// <summary>
	/// Grows n_input by one character toward n_target, or resets it when it is not a prefix. For
	/// example "LO" becomes "LOA" and "X" becomes empty.
	/// </summary>
	private string TextLerp( string n_input, string n_target )
	{
		string ret = n_input;
		if( ret == n_target )
			return ret;

		if( !n_target.StartsWith( ret ) )
			ret = String.Empty;
		else
			ret += n_target[ ret.Length ];

		return ret;
	}
}

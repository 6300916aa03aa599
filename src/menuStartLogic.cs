/*
 * Waits for several input axes to sum past 0.5 in magnitude and then spawns the loading-screen
 * prefab once. When that screen reports Faded, it loads level Tester1.
 */
using UnityEngine;

public class menuStartLogic : MonoBehaviour 
{
	public GameObject m_transitionPrefab;

	private loadScreen m_loadscreen;

	void Start () 
	{
		m_loadscreen = null;
	}
	
	
	void Update () 
	{

		if( m_loadscreen == null )
		{
			// The axes are summed, so opposite inputs can cancel each other.
			float f = Input.GetAxis( "Vertical" ) + Input.GetAxis( "Speed" ) + Input.GetAxis( "Aim" ) + Input.GetAxis( "Fire" ) + Input.GetAxis( "Lean" ) + Input.GetAxis( "Toggle" );
			if( Mathf.Abs( f ) > 0.5f )
			{
				m_loadscreen = ( GameObject.Instantiate( m_transitionPrefab ) as GameObject ).GetComponent< loadScreen >();
			}
		}
		else if( m_loadscreen.Faded )
		{
			Application.LoadLevel( "Tester1" );
		}
	}
}

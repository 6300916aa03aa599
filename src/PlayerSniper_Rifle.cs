using UnityEngine;

/// <summary>
/// The player's rifle: holstered at start, each press of Toggle draws or holsters it.
/// </summary>
public class PlayerSniper_Rifle : MonoBehaviour 
{
	private bool m_holstered = true;
	private bool m_togglePressed;

	void Update () 
	{
		bool pressed = Input.GetAxis( "Toggle" ) > 0.5f;
		if( pressed && !m_togglePressed )
			m_holstered = !m_holstered;
		m_togglePressed = pressed;
	}

	public bool GetHolstered()
	{ return m_holstered; }
}

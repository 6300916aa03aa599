using UnityEngine;

/// <summary>
/// The sniper player's body: its height and the ray from its eyes along its facing.
/// </summary>
public class PlayerSniper_Movement : MonoBehaviour 
{
	// A walker stands 6 units tall.
	public float m_playerHeight = 6.0f;

	public float GetPlayerHeight()
	{ return m_playerHeight; }

	public Ray EyeRay
	{ get { return new Ray( transform.position + Vector3.up * m_playerHeight, transform.forward ); } }
}

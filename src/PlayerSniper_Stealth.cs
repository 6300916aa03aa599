using UnityEngine;

/// <summary>
/// How much the player's movement gives it away, from the speed of its rigidbody against the
/// crowd's fastest walker.
/// </summary>
public class PlayerSniper_Stealth : MonoBehaviour 
{
	public float m_noticeSpeed = 6.0f;

	/// <summary>
	/// -1 when still, 0 at the notice speed, up to 1 at twice it; keeping still lowers suspicion.
	/// </summary>
	public float NoticeValue
	{ get { return Mathf.Clamp( ActivityValue - 1.0f, -1.0f, 1.0f ); } }

	public float ActivityValue
	{ get { return rigidbody.velocity.magnitude / m_noticeSpeed; } }

	public Ray GetLookRay()
	{ return GetComponent< PlayerSniper_Movement >().EyeRay; }
}

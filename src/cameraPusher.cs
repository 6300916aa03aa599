/*
 * Tilts the object away from its starting rotation by an offset driven by turn and move input,
 * smoothed in two stages.
 */
using UnityEngine;

public class cameraPusher : MonoBehaviour 
{
	private Quaternion m_startRotation;

	private Vector3 m_currentPush, m_currentTargetPush;

	void Start () 
	{
		m_startRotation = transform.rotation;
		m_currentPush = Vector3.zero;
		m_currentTargetPush = Vector3.zero;
	}
	

	void Update () 
	{

		Vector3 diff;

		Vector3 target = new Vector3( -InputUtil.TurnInputY_NoScale + Input.GetAxis( "MoveX" ), InputUtil.TurnInputX_NoScale + Input.GetAxis( "MoveY" ), 0.0f );

		target *= 5.0f;

		diff = target - m_currentTargetPush;
		// The first stage closes a fifth of the gap each frame, but never less than 5 units per
		// second unless the gap is smaller. The second stage caps its speed at 40 per second.
		m_currentTargetPush += diff.normalized * Mathf.Max( diff.magnitude * 0.2f, Mathf.Min( diff.magnitude, 5.0f * Time.deltaTime ) );

		diff = m_currentTargetPush - m_currentPush;
		m_currentPush += diff.normalized *  Mathf.Min( diff.magnitude, 40.0f * Time.deltaTime );

		transform.rotation = m_startRotation * Quaternion.Euler( m_currentPush );

	}
}

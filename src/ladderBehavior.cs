/*
 * Holds a ladder's start and end offsets from the transform and a wall normal, and draws them as
 * gizmos. Boxes mark both ends with four rails between them. When selected, normal markers and a
 * rail frame turned toward the wall normal are added.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ladderBehavior : MonoBehaviour 
{
	public Vector3 m_ladderStart = new Vector3( 0.0f, 0.0f, 0.0f );
	public Vector3 m_ladderEnd = new Vector3( 0.0f, 10.0f, 0.0f );
	public Vector3 m_wallNormal = new Vector3( 1.0f, 0.0f, 0.0f );

	void Update () 
	{
	}

	void OnDrawGizmos () 
	{

		// customOrigin serves as a half-size, so the end boxes are 2 by 6 by 2.
		Vector3 customOrigin = new Vector3( 1.0f, 3.0f, 1.0f );
		Vector3 up = new Vector3( 0.0f, customOrigin.y, 0.0f );
		Vector3[] corners = new Vector3[] { new Vector3( 1.0f, 0.0f, 1.0f ), new Vector3( -1.0f, 0.0f, 1.0f ), new Vector3( -1.0f, 0.0f, -1.0f ), new Vector3( 1.0f, 0.0f, -1.0f ) };

		Gizmos.color = new Color( 1.0f, 1.0f, 1.0f, 0.8f );
		// The start box rests with its base at the start point; the end box is lowered so its top
		// is at the end point.
		Gizmos.DrawCube( m_ladderStart + up + transform.position, customOrigin * 2.0f );
		Gizmos.DrawCube( m_ladderEnd + up + transform.position - up * 2.0f, customOrigin * 2.0f );

		Gizmos.color = Color.white;
		for( int i = 0; i < 4; ++i )
			Gizmos.DrawLine( m_ladderStart + corners[i] + transform.position, m_ladderEnd + corners[i] + transform.position );

	}

	void OnDrawGizmosSelected ()
	{

		Vector3 customOrigin = new Vector3( 1.0f, 3.0f, 1.0f );
		Vector3 up = new Vector3( 0.0f, customOrigin.y, 0.0f );
		// These corners sit on local -Z. After rotating local forward onto m_wallNormal they lie
		// on the side opposite the normal, scaled by 1.1.
		Vector3[] corners = new Vector3[] { new Vector3( 1.0f, 0.0f, -1.0f ), new Vector3( -1.0f, 0.0f, -1.0f ) };

		Gizmos.color = Color.yellow;
		// Draws lines of three times m_wallNormal from the center of each end box.
		Gizmos.DrawLine( m_ladderStart + up + transform.position, m_ladderStart + up + m_wallNormal * 3.0f + transform.position );
		Gizmos.DrawLine( m_ladderEnd - up + transform.position, m_ladderEnd - up + m_wallNormal * 3.0f + transform.position );
		Gizmos.color = Color.yellow;
		
		Quaternion rot = Quaternion.FromToRotation( Vector3.forward, m_wallNormal );
		for( int i = 0; i < 2; ++i )
			Gizmos.DrawLine( m_ladderStart + transform.position + rot * corners[ i ] * 1.1f, m_ladderEnd + transform.position + rot * corners[ i ] * 1.1f );

		// Rungs joining the two offset rails at the start and at the end.
		Gizmos.DrawLine( m_ladderStart + transform.position + rot * corners[ 0 ] * 1.1f, m_ladderStart + transform.position + rot * corners[ 1 ] * 1.1f );
		Gizmos.DrawLine( m_ladderEnd + transform.position + rot * corners[ 0 ] * 1.1f, m_ladderEnd + transform.position + rot * corners[ 1 ] * 1.1f );

	}

}

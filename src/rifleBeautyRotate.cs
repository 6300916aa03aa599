/*
 * Spins the object about local Z at 15 degrees per second starting from 120, and sways its local Z
 * position between -11 and 11 on a slow cosine.
 */
using UnityEngine;

public class rifleBeautyRotate : MonoBehaviour 
{
    private float m_rotateAngle;

	void Start () 
	{
        m_rotateAngle = 120.0f;
	}
	
	
	void Update () 
	{
        m_rotateAngle -= 15.0f*Time.deltaTime;
        transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, m_rotateAngle );

        Vector3 pos = transform.localPosition;

        pos.z = Mathf.Cos( Time.time * 0.1f ) * 11.0f;
        transform.localPosition = pos;

	}
}

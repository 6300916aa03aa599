/*
 * Bobs an object around its starting local position with one sine wave per axis. Start gives each
 * axis its own speed and amplitude within 10% of the public values, so copies move out of step;
 * Update sets the position absolutely from Time.time, so no drift builds up.
 */
using UnityEngine;

public class floatEffect : MonoBehaviour {
	
	public float		m_approximateSpeed = 2.3f;
	public float		m_approximateFloatX = 1.0f;
	public float		m_approximateFloatY = 1.0f;
	public float		m_approximateFloatZ = 1.0f;
	
	private Vector3		m_startPosition;
	private float		m_speedx;
	private float		m_speedy;
	private float		m_speedz;
	private float		m_floatx;
	private float		m_floaty;
	private float		m_floatz;
	
	void Start() {
		m_startPosition = transform.localPosition;
		m_speedx = m_approximateSpeed * Random.Range(0.9f,1.1f);
		m_speedy = m_approximateSpeed * Random.Range(0.9f,1.1f);
		m_speedz = m_approximateSpeed * Random.Range(0.9f,1.1f);
		m_floatx = m_approximateFloatX * Random.Range(0.9f,1.1f);
		m_floaty = m_approximateFloatY * Random.Range(0.9f,1.1f);
		m_floatz = m_approximateFloatZ * Random.Range(0.9f,1.1f);
	}
	
	void Update() {
		Vector3 targetPos = m_startPosition;
		targetPos.x += Mathf.Sin(Time.time * m_speedx) * m_floatx;
		targetPos.y += Mathf.Sin(Time.time * m_speedy) * m_floaty;
		targetPos.z += Mathf.Sin(Time.time * m_speedz) * m_floatz;
		transform.localPosition = targetPos;
	}
}

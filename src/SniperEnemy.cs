/*
 * Flashes a scope glint light now and then: a timer running at a random 0.5 to 1.5 times real
 * speed per frame triggers a flash after passing 10, which ramps intensity up to 2 in 0.2 seconds
 * and fades back.
 */
using UnityEngine;

public class SniperEnemy : MonoBehaviour {

	private Transform m_lightGlint;
	
	void Start()
	{
		// Needs a child named ScopeLight with a light.
		m_lightGlint = transform.Find("ScopeLight");
		m_lightGlint.light.intensity = 0;
		m_glintTimer = 0;
	}
	
	private float m_glintAmount;
	private bool m_glintScope;
	private float m_glintTimer;
	
	void Update()
	{
		m_glintTimer += Time.deltaTime * (Random.value + 0.5f);
		if( m_glintTimer > 10 )
		{
			m_glintScope = true;
			m_glintTimer = 0;
		}
		
		if( m_glintScope )
		{
			m_glintAmount += 5 * Time.deltaTime;
			if( m_glintAmount > 1 )
			{
				m_glintAmount = 1;
				m_glintScope = false;
			}
		}
		else
		{
			m_glintAmount -= 5 * Time.deltaTime;
			if( m_glintAmount < 0 )
			{
				m_glintAmount = 0;
			}
		}
		
		m_lightGlint.light.intensity = m_glintAmount * 2;
	}
}

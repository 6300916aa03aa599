using UnityEngine;

/// <summary>
/// One of an alien's two cannons: fires m_projectile along its forward at 100 units a second, at
/// most once every m_reloadTime seconds.
/// </summary>
public class enemyCannon : MonoBehaviour {
	
	public	GameObject		m_projectile;
	public	AudioClip		m_fireSound;
	public	float			m_reloadTime = 1.0f;
	
	private	float			m_nextShotTime;
	
	public void Fire() {
		if (Time.time < m_nextShotTime) {
			return;
		}
		m_nextShotTime = Time.time + m_reloadTime;
		GameObject projectile = (GameObject) Instantiate(m_projectile,transform.position,transform.rotation);
		// AlienEnemy leads its target by distance / 100, matching this speed.
		projectile.rigidbody.velocity = transform.forward * 100.0f;
		Destroy(projectile,5.0f);
		SoundPlayer.playOneShot(m_fireSound,transform.position);
	}
}

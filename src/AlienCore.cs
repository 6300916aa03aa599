using UnityEngine;

public class AlienCore : MonoBehaviour {
	private	bool	m_shot;
	public	float	m_power = 10.0f;
	
	/// <summary>
	/// Setting true the first time dims the tint alpha and shrinks the core to 30%; repeated sets
	/// do nothing more.
	/// </summary>
	public bool Shot {
		get {
			return m_shot;
		}
		set {
			if (value && !m_shot) {
				Color tc = renderer.material.GetColor("_TintColor");
				tc.a *= 0.3f;
				renderer.material.SetColor("_TintColor",tc);
				
				transform.localScale *= 0.3f;
			}
			m_shot = value;
		}
	}
	public void SetColor(Color n_color) {
		Color t = n_color;
		// Keeps the current alpha so a shot core stays dimmed after recolouring.
		t.a = renderer.material.GetColor("_TintColor").a;
		renderer.material.SetColor("_TintColor",t);
	}
}

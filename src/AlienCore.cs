using UnityEngine;

public class AlienCore : MonoBehaviour {
	private	bool	m_shot;
	public	float	m_power = 10.0f;
	
	/// <summary>
	/// Setting true dims the tint alpha and shrinks the core to 30%; setting false restores them;
	/// repeated sets do nothing more.
	/// </summary>
	public bool Shot {
		get {
			return m_shot;
		}
		set {
			if (value != m_shot) {
				float scale = value ? 0.3f : 1.0f / 0.3f;
				Color tc = renderer.material.GetColor("_TintColor");
				tc.a *= scale;
				renderer.material.SetColor("_TintColor",tc);
				
				transform.localScale *= scale;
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

/*
 * Draws a rising smoke trail on this object's LineRenderer. While m_burn is set, a point is
 * inserted at the front about every 0.1 seconds, so the list runs newest to oldest; every point
 * rises 2 units per second and ages, and points older than m_lifetime leave from the tail. With
 * m_burn off the trail stops growing and fades by its newest point's age.
 */
using UnityEngine;
using System.Collections.Generic;

public class lineRendererSmoke : MonoBehaviour {
	
	private struct smokePoint_t {
		public Vector3 m_point;
		public float m_age;
	}
	private LineRenderer m_renderer;
	private List<smokePoint_t> m_verts;
	
	public bool m_burn = true;
	public float m_lifetime = 2.0f;
	private float m_set;
	
	void Start() {
		m_verts = new List<smokePoint_t>();
	}
	
	void Update() {
		if (!m_renderer) m_renderer = (LineRenderer) this.renderer;
		m_renderer.useWorldSpace = true;
		
		if (m_burn) {
			m_renderer.SetColors(Color.white,new Color(1.0f,1.0f,1.0f,0.0f));
		} else if (m_verts.Count > 0) {
			m_renderer.SetColors(new Color(1.0f,1.0f,1.0f,(m_lifetime - m_verts[0].m_age) / m_lifetime),new Color(1.0f,1.0f,1.0f,0.0f));
		}
		
		if (m_burn) {
			m_set += Time.deltaTime;
			if (m_set > 0.1f) {
				// Min keeps a long frame from queuing extra points; at most one is added per
				// frame.
				m_set = Mathf.Min(0.1f,m_set - 0.1f);
				smokePoint_t n = new smokePoint_t();
				n.m_point = this.transform.position;
				n.m_age = 0.0f;
				m_verts.Insert(0,n);
			}
		}
		
		for (int i = 0; i < m_verts.Count; ++i) {
			smokePoint_t n_i = m_verts[i];
			n_i.m_age += Time.deltaTime;
			n_i.m_point.y += 2.0f * Time.deltaTime;
			m_verts[i] = n_i;
		}
		while (m_verts.Count != 0 && m_verts[m_verts.Count - 1].m_age > m_lifetime) {
			m_verts.RemoveAt(m_verts.Count - 1);
		}
		
		if (m_burn) {
			// The extra first vertex joins the trail to the emitter's current position.
			m_renderer.SetVertexCount(m_verts.Count + 1);
			m_renderer.SetPosition(0,this.transform.position);
			for (int i = 0; i < m_verts.Count; ++i) {
				m_renderer.SetPosition(i + 1,m_verts[i].m_point);
			}
		} else {
			m_renderer.SetVertexCount(m_verts.Count);
			for (int i = 0; i < m_verts.Count; ++i) {
				m_renderer.SetPosition(i,m_verts[i].m_point);
			}
		}
	}
}

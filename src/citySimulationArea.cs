/*
 * Shows m_simulationArea in the editor as a box 145 units tall centered at height zero, mapping
 * rect x to world X and rect y to world Z. The box is wireframe always and translucent solid when
 * selected.
 */
using UnityEngine;

public class citySimulationArea : MonoBehaviour 
{
	public Rect m_simulationArea = new Rect();

	void OnDrawGizmos()
	{
		Gizmos.color = new Color( 0.0f, 0.2f, 1.0f, 0.75f );
		Vector2 cen = m_simulationArea.center;
		Gizmos.DrawWireCube( new Vector3( cen.x, 0.0f, cen.y ), new Vector3( m_simulationArea.size.x, 145.0f, m_simulationArea.size.y ) );
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color( 0.0f, 0.2f, 1.0f, 0.2f );
		Vector2 cen = m_simulationArea.center;
		Gizmos.DrawCube( new Vector3( cen.x, 0.0f, cen.y ), new Vector3( m_simulationArea.size.x, 145.0f, m_simulationArea.size.y ) );
	}
}

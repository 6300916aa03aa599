/*
 * A walker path node that, on its first Update (edit mode included), drops its path position onto
 * layer 8 below it. It then links to sibling walker nodes within m_maxLinkDistance that have no
 * layer-8 hit between them. The link weights are summed into m_linkMaxWeight, which GetMaxWeight
 * returns for weighted link picks.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class cityWalkerNode : NodeBase 
{
	protected List< NodeBase > m_links;
	protected float m_linkMaxWeight;

	public float m_pathWidth = 10.0f;
	public float m_pathWeight = 1.0f;
	public float m_maxLinkDistance = 1000.0f;

	
	void Start () 
	{
		// Clearing m_ready makes the next Update rebuild the path position and the links.
		m_ready = false;
		if( m_links == null )
			m_links = new List< NodeBase >();
	}
	

	void Update () 
	{
		if( !m_ready )
		{

			m_ready = true;

			m_pathPosition = transform.position;
			RaycastHit rh;
			// Casts up to 200 units down against layer 8 only; with no hit, the node's own
			// position is kept.
			if( Physics.Raycast( transform.position, Vector3.down, out rh, 200.0f, 1 << 8 ) )
				m_pathPosition = rh.point;

			if( m_links == null )
				m_links = new List< NodeBase >();

			m_links.Clear();
			m_linkMaxWeight = 0.0f;
			// Only children of the same parent are candidates, so the node needs a parent.
			GameObject nodeHolder = transform.parent.gameObject;
			foreach( Transform child in nodeHolder.transform )
			{

				cityWalkerNode cwn = child.GetComponent< cityWalkerNode >();
				if( cwn && cwn != this )
				{
					Vector3 dir = child.position - transform.position;
					// Distance and occlusion use transform positions, not path positions.
					if( Physics.Raycast( transform.position, dir.normalized, out rh, dir.magnitude, 1 << 8 ) )
						continue; // Raycast to obstacles

					if( dir.magnitude < m_maxLinkDistance )
					{
						m_links.Add( cwn );
						m_linkMaxWeight += cwn.GetWeight();
					}
				}
			}

		}
	}

	public override List< NodeBase > GetLinks()
	{
		return m_links; 
	}

	/// <summary>
	/// Weight scales with width: width 10 and weight 1 give 10.
	/// </summary>
	public override float GetWeight()
	{ return m_pathWeight * m_pathWidth; }

	public override float GetMaxWeight()
	{
		return m_linkMaxWeight;
	}

	public override NodeBase.NodeType GetNodeType()
	{ return NodeType.CityWalker; }

	void OnDrawGizmos () 
	{

		// A weight of 0.1 or below is green, 1 is yellow and 3 or above is red, blending in
		// between.
		Color c = Color.Lerp( new Color( 1.0f, 1.0f, 0.0f, 0.5f ), new Color( 1.0f, 0.0f, 0.0f, 0.5f ), Mathf.Clamp( ( m_pathWeight - 1.0f ) * 0.5f, 0.0f, 1.0f ) );
		c = Color.Lerp( new Color( 0.0f, 0.8f, 0.0f, 0.5f ), c, Mathf.Clamp( ( m_pathWeight - 0.1f ) / 0.9f, 0.0f, 1.0f ) );

		Gizmos.color = c;
		Gizmos.DrawCube( m_pathPosition + new Vector3( 0.0f, 0.5f, 0.0f ), new Vector3( m_pathWidth * 2.0f, 1.0f, m_pathWidth * 2.0f ) );

	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube( m_pathPosition + new Vector3( 0.0f, 0.5f, 0.0f ), new Vector3( m_pathWidth * 2.0f, 1.0f, m_pathWidth * 2.0f ) );
		Gizmos.color = Color.gray;
		Gizmos.DrawWireSphere( m_pathPosition, m_maxLinkDistance );
	
		Gizmos.color = Color.yellow;
		for( int i = 0; i < m_links.Count; ++i )
			Gizmos.DrawLine( ( m_pathPosition + new Vector3( 0.0f, 0.5f, 0.0f ) + transform.position ) * 0.5f, m_links[i].GetPathPosition() + new Vector3( 0.0f, 0.5f, 0.0f ) );
	}

}

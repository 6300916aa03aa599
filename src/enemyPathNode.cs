/*
 * An enemy path node that, on its first Update, drops its path position onto layer 8. It then
 * links to walker and enemy nodes anywhere under the object tagged Nodesys, within
 * m_maxLinkDistance and with no layer-8 hit in between. The link weights sum into m_linkMaxWeight,
 * which GetMaxWeight returns.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class enemyPathNode : NodeBase 
{
	protected List< NodeBase > m_links;
	protected float m_linkMaxWeight;

	public float m_pathWeight = 1.0f;
	public float m_maxLinkDistance = 60.0f;
	
	void Start () 
	{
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
			if( Physics.Raycast( transform.position, Vector3.down, out rh, 200.0f, 1 << 8 ) )
				m_pathPosition = rh.point;

			if( m_links == null )
				m_links = new List< NodeBase >();

			m_links.Clear();
			m_linkMaxWeight = 0.0f;
			// An object tagged Nodesys must exist by the time this runs.
			GameObject nodeHolder = GameObject.FindGameObjectWithTag( "Nodesys" );
			GenerateNodes( nodeHolder.transform );
		}
	}

	private void GenerateNodes( Transform t_nodeTransform )
	{

		// A transform with another walker or enemy node is handled here and its children are not
		// searched. Any other transform, including this node's own, is searched into.
		NodeBase n = t_nodeTransform.GetComponent< NodeBase >();
		if( n && n != this )
		{
			if( n.GetNodeType() == NodeType.CityWalker || n.GetNodeType() == NodeType.Enemy )
			{
				RaycastHit rh;
				Vector3 dir = t_nodeTransform.position - transform.position;
				// An occluded candidate is dropped, and the return below still ends the descent at
				// it.
				if( Physics.Raycast( transform.position, dir.normalized, out rh, dir.magnitude, 1 << 8 ) )
				{
					// Obscured, do nothing
				}
				else if( dir.magnitude < m_maxLinkDistance )
				{
					m_links.Add( n );
					m_linkMaxWeight += n.GetWeight();
				}
				return;
			}
		}

		foreach( Transform child in t_nodeTransform )
		{
			GenerateNodes( child );
		}
	}

	public override List< NodeBase > GetLinks()
	{
		return m_links; 
	}
	
	/// <summary>
	/// Five times m_pathWeight, so a weight of 1 gives 5.
	/// </summary>
	public override float GetWeight()
	{ return 5.0f * m_pathWeight; }
	
	public override float GetMaxWeight()
	{
		return m_linkMaxWeight;
	}
	
	public override NodeBase.NodeType GetNodeType()
	{ return NodeType.Enemy; }
	
	void OnDrawGizmos () 
	{
		
		Color c = new Color( 0.2f, 0.2f, 1.0f, 0.5f );
		// Weight 1 gives blue (0.2, 0.2, 1), weight 0 pure blue, and weight 5 white.
		c.r *= m_pathWeight;
		c.g *= m_pathWeight;

		Gizmos.color = c;
		Gizmos.DrawCube( m_pathPosition + new Vector3( 0.0f, 0.5f, 0.0f ), new Vector3( 4.0f, 1.0f, 4.0f ) );
		
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube( m_pathPosition + new Vector3( 0.0f, 0.5f, 0.0f ), new Vector3( 4.0f, 1.0f, 4.0f ) );
		Gizmos.color = new Color( 0.5f, 0.5f, 0.5f, 0.25f );
		Gizmos.DrawWireSphere( m_pathPosition, m_maxLinkDistance );
		
		Gizmos.color = Color.yellow;
		for( int i = 0; i < m_links.Count; ++i )
			Gizmos.DrawLine( ( m_pathPosition + new Vector3( 0.0f, 0.5f, 0.0f ) + transform.position ) * 0.5f, m_links[i].GetPathPosition() + new Vector3( 0.0f, 0.5f, 0.0f ) );
	}
	
}

/*
 * Collects path nodes from this transform's hierarchy at Start into a walker list and an enemy
 * list, each with a running weight total, and picks weighted random nodes from such lists. The
 * lists stay null until Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeSystem : MonoBehaviour 
{
	private List< NodeBase > m_walkerNodes;
	private float m_walkerMaxWeight;

	private List< NodeBase > m_enemyNodes;
	private float m_enemyMaxWeight;

	void Start () 
	{

		m_walkerNodes = new List< NodeBase >();
		m_walkerMaxWeight = 0.0f;

		m_enemyNodes = new List< NodeBase >();
		m_enemyMaxWeight = 0.0f;

		AddNodes( transform );

	}

	/// <summary>
	/// Depth-first search: a transform holding a walker or enemy node is added and its children are
	/// not searched. A walker node takes precedence if both are present.
	/// </summary>
	private void AddNodes( Transform t_transform )
	{

		cityWalkerNode c = t_transform.GetComponent< cityWalkerNode >();
		if( c )
		{
			m_walkerNodes.Add( c );
			m_walkerMaxWeight += c.GetWeight();
			return;
		}

		enemyPathNode e = t_transform.GetComponent< enemyPathNode >();
		if( e )
		{
			m_enemyNodes.Add( e );
			m_enemyMaxWeight += e.GetWeight();
			return;
		}

		foreach( Transform child in t_transform )
		{
			AddNodes( child );
		}
	}


	public List< NodeBase > WalkerNodes
	{ get { return m_walkerNodes; } }

	public float WalkerNodeWeight
	{ get { return m_walkerMaxWeight; } }

	public List< NodeBase > EnemyNodes
	{ get { return m_enemyNodes; } }
	
	public float EnemyNodeWeight
	{ get { return m_enemyMaxWeight; } }

	public List< NodeBase > ConvertList< T >( List< T > t_nodeList )
	{
		List< NodeBase > returnList = new List< NodeBase >();

		foreach( T node in t_nodeList )
		{
			// Items that are not NodeBase become null through the as cast.
			returnList.Add( node as NodeBase );
		}

		return returnList;
	}

	public NodeBase GetRandomNode( ref List< NodeBase > n_nodeList, float n_maxWeight )
	{
		float w = Random.Range( 0.0f, n_maxWeight );
		int i = 0;
		// Subtracts each weight from w until w fits inside one. With weights 2, 3, 5 and w=4, node
		// 0 is skipped (w becomes 2) and node 1 is picked. The last node takes any remainder. The
		// list must not be empty.
		for( int last = n_nodeList.Count - 1; i < last && w > n_nodeList[i].GetWeight(); w -= n_nodeList[i].GetWeight(), ++i );
		return n_nodeList[i];
	}
}

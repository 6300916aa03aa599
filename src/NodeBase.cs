/*
 * Base class for path nodes. Its defaults are weight 1, type General and null links, and
 * subclasses override these while setting m_pathPosition and m_ready.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeBase : MonoBehaviour 
{

	public enum NodeType
	{ 
		General,
		CityWalker,
		Enemy,
		Companion
	}

	protected bool m_ready;
	protected Vector3 m_pathPosition = Vector3.zero;
	
	public virtual float GetWeight()
	{ return 1.0f; }
	
	public Vector3 GetPathPosition()
	{ return m_pathPosition; }

	public virtual NodeType GetNodeType()
	{ return NodeType.General; }

	public virtual List< NodeBase > GetLinks()
	{ return null; }

	public virtual float GetMaxWeight()
	{ return 1.0f; }
}

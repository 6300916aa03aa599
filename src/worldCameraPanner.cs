/*
 * Loops a camera through three shots. A 3-second orbit is followed by either an overhead pan (80%
 * chance) or a low zooming pan (20%) between a weighted random walker node and one of its weighted
 * links, then back to the orbit. Nodes are picked only on a state change, so m_nodeFrom and
 * m_nodeTo are set before either pan reads them.
 */
using UnityEngine;

public class worldCameraPanner : MonoBehaviour 
{
	private enum PannerState
	{
		RotateOverview,
		PathPan,
		HitchcockPathPanner,
	}

	private PannerState m_state;
	private float m_stateTime;
	private int m_randomState;
	private walkerActors m_citySys;
	private cityWalkerNode m_nodeFrom, m_nodeTo;

	void Start () 
	{
		m_citySys = GameObject.FindGameObjectWithTag( "Citysys" ).GetComponent< walkerActors >();
		m_state = PannerState.RotateOverview;
		m_stateTime = 0.0f;
		m_randomState = 0;
	}


	
	void Update () 
	{
		PannerState next = m_state;

		m_stateTime += Time.deltaTime;
		
		if( m_state == PannerState.RotateOverview )
		{
			transform.rotation = Quaternion.Euler( 45.0f, Time.time * 60.0f, 0.0f );
			// Orbits 300 units from the origin, pitched down 45 degrees and turning 60 degrees per
			// second.
			transform.position = transform.rotation * Vector3.forward * -300.0f;
			camera.fieldOfView = 50.0f;
			if( m_stateTime > 3.0f )
			{
				if( Random.value < 0.8f )
					next = PannerState.PathPan;
				else
					next = PannerState.HitchcockPathPanner;
			}
		}
		else if( m_state == PannerState.PathPan )
		{

			// m_randomState selects one of four 90-degree headings for the top-down view.
			transform.rotation = Quaternion.Euler( 90.0f, 90 * m_randomState, 0.0f );
			camera.fieldOfView = 80.0f;
			// A fraction per second that gives 20 units per second. For nodes 100 apart it is 0.2,
			// so the pan ends at 95% after 4.75 s.
			float speed = 20.0f / ( ( m_nodeFrom.GetPathPosition() - m_nodeTo.GetPathPosition() ).magnitude );
			transform.position = Vector3.Lerp( m_nodeFrom.GetPathPosition(), m_nodeTo.GetPathPosition(), m_stateTime * speed ) + new Vector3( 0.0f, 70.0f, 0.0f );

			if( m_stateTime * speed >= 0.95f )
				next = PannerState.RotateOverview;

		}
		else if( m_state == PannerState.HitchcockPathPanner )
		{
			Vector3 dir = ( m_nodeFrom.GetPathPosition() - m_nodeTo.GetPathPosition() );
			float speed = 30.0f / ( dir.magnitude );
			float trg = m_stateTime * speed;
			// Starts halfway between the nodes and moves toward m_nodeFrom at 15 units per second,
			// 15 units above the path.
			transform.position = Vector3.Lerp( m_nodeTo.GetPathPosition(), m_nodeFrom.GetPathPosition(), trg * 0.5f + 0.5f ) + new Vector3( 0.0f, 15.0f, 0.0f );
			// Within about 21 degrees of the Z axis, the rotation is built from Vector3.left and
			// turned by -90 degrees instead.
			if( Mathf.Abs( Vector3.Dot( Vector3.forward, dir.normalized ) ) < 0.93f )
				transform.rotation = Quaternion.FromToRotation( Vector3.forward, -dir.normalized );
			else
				transform.rotation = Quaternion.FromToRotation( Vector3.left, -dir.normalized ) * Quaternion.Euler( 0.0f, -90.0f, 0.0f );
			
			// The FOV falls logarithmically: 80 at 1 s and about 59 at 2 s, and above 80 before 1
			// s.
			camera.fieldOfView = 80.0f - 30.0f * Mathf.Log( m_stateTime );

			if( trg >= 0.95f )
			{
				next = PannerState.RotateOverview;
			}

		}



		if( m_state != next )
		{
			m_stateTime = 0.0f;
			if( next == PannerState.PathPan || next == PannerState.HitchcockPathPanner )
			{
				float w = Random.Range( 0.0f, m_citySys.WalkerWeight );
				int i = 0;
				// The same weighted pick as NodeSystem.GetRandomNode, first over all walker nodes
				// and then over the chosen node's links.
				for( int last = m_citySys.WalkerNodes.Count - 1; i < last && w > m_citySys.WalkerNodes[i].GetWeight(); w -= m_citySys.WalkerNodes[i].GetWeight(), ++i );
				m_nodeFrom = m_citySys.WalkerNodes[i];
				w = Random.Range( 0.0f, m_nodeFrom.GetMaxWeight() );
				i = 0;
				for( int last = m_nodeFrom.GetLinks().Count - 1; i < last && w > m_nodeFrom.GetLinks()[i].GetWeight(); w -= m_nodeFrom.GetLinks()[i].GetWeight(), ++i );
				// The cast relies on walker nodes linking only to sibling walker nodes.
				m_nodeTo = (cityWalkerNode) m_nodeFrom.GetLinks()[i];
				// The integer Random.Range excludes the upper bound, so this gives 0 to 3.
				m_randomState = Random.Range( 0, 4 );
			}
		}	

		m_state = next;
	}
}

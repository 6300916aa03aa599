/*
 * Spawns and moves a crowd of pedestrians over a weighted graph of cityWalkerNode objects found
 * under the "Nodesys"-tagged object. Start collects the nodes and their total weight. On the first
 * LateUpdate the walkers are created and given pooled, inactive prefab instances, and from the
 * next Update on they are moved each frame. The last entry of the walker list stands for the
 * player and is rebuilt from the main camera every frame. The object list is one shorter than the
 * walker list and shares its indices. Only walkers near the camera get active objects, and only
 * nearer ones steer around each other.
 */
using UnityEngine;
using System.Collections.Generic;

public class walkerActors : MonoBehaviour {
	public GameObject m_walkerPrefab;

	/// <summary>
	/// Value type: every change is made by copying m_walkers[i], editing the copy and writing it
	/// back, since the list indexer returns a copy.
	/// </summary>
	struct walker_t{
		public Vector3 position;
		public Vector3 velocity;
		public cityWalkerNode start;
		public cityWalkerNode target;
		public Vector3 goal;
		public float walking_speed;
		public bool active;
		public bool visible;
		public bool dead;
		/// <summary>
		/// Multiplied by another walker's radius in the overlap test, so two radii of 2 keep
		/// centres about 2 units apart.
		/// </summary>
		public float radius;
		public int cell;
	}

	private bool m_ready;
	
	private List<walker_t> m_walkers;
	private const int InvalidCell = -1;
	private const int UnsetCell = -2;
	private List<GameObject> m_walkerObjects;
	private GameObject m_nodemaster;
	private List<cityWalkerNode> m_nodes;
	private float m_nodes_totalweight;
	
	public List<cityWalkerNode> WalkerNodes{
		get { return m_nodes; }
	}
	public float WalkerWeight{
		get { return m_nodes_totalweight; }
	}

	private GameObject m_camera;
	private Rect m_simulationArea;
	
	// Use this for initialization
	void Start () {
		//Collect the nodesys graph
		GameObject nodesys_master = GameObject.FindGameObjectWithTag("Nodesys");
		m_nodes_totalweight = 0;
		m_nodes = new List<cityWalkerNode>();
		
		foreach (Transform t_node in nodesys_master.transform)
		{
			SetupNodesysParent(t_node);
		}

		m_camera = GameObject.FindGameObjectWithTag("MainCamera");

		m_ready = false;
	}

	/// <summary>
	/// Searches depth-first. A transform with a cityWalkerNode is taken as a node and its children
	/// are not searched. One with a citySimulationArea sets the area. Any other transform only
	/// groups others, so its children are searched.
	/// </summary>
	void SetupNodesysParent(Transform t_nodeTransform){
		cityWalkerNode node = t_nodeTransform.GetComponent<cityWalkerNode>();
		if(node){
			m_nodes.Add(node);
			m_nodes_totalweight += node.GetWeight();
		}else{
			citySimulationArea sim_area = t_nodeTransform.GetComponent<citySimulationArea>();
			if(sim_area){
				m_simulationArea = sim_area.m_simulationArea;
			}else{
				foreach (Transform t_node in t_nodeTransform)
				{
					SetupNodesysParent(t_node);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(!m_ready){
			//visual setup on late update
		}else{
			UpdateWalkers ();
		}
	}

	/// <summary>
	/// Walkers are built on the first LateUpdate, after every Start has run. Update skips that
	/// frame, so UpdateWalkers never runs before the list exists.
	/// </summary>
	void LateUpdate(){
		if (!m_ready) {
			m_ready = true;
			CreateWalkers();
		}
	}

	void OnDrawGizmos(){
		//draw test
		if(m_walkers!=null){
			Gizmos.color = Color.white;
			// The cube is 6 units tall and raised by half that, so it stands on the walker
			// position.
			Vector3 t_scale = new Vector3(1f,6f,1f);
			Vector3 t_offs = new Vector3(0f,3f,0f);
			for(int i=0; i < m_walkers.Count; i++) {
				Gizmos.DrawCube(m_walkers[i].position + t_offs, t_scale);
			}
		}
	}

	/// <summary>
	/// Measures from the player entry, which is the last one, and leaves it out of the count. Dead
	/// walkers are skipped. Returns 0 before the walkers exist.
	/// </summary>
	public int GetWalkerCountNearCamera(float n_range){
		if(m_walkers != null){
			float t_range_sqr = n_range*n_range;
			int t_count = 0;
			for(int i=0; i < m_walkers.Count-1; i++){
				if(m_walkers[i].dead) continue;

				Vector3 t_buf = m_walkers[i].position - m_walkers[m_walkers.Count-1].position;
				if(t_buf.sqrMagnitude < t_range_sqr){
					t_count++;
				}
			}
			return t_count;
		}
		return 0;
	}

	/// <summary>
	/// Matches by instance ID against the pooled objects. The dead flag hides the walker in
	/// UpdateWalkerVisual until it is more than 200 units from the camera.
	/// </summary>
	public void KillWalker(GameObject n_go){

		for(int i=0; i < m_walkers.Count-1; i++){
			if(m_walkerObjects[i].GetInstanceID() == n_go.GetInstanceID()){
				walker_t t_actor = m_walkers[i];
				t_actor.dead = true;
				m_walkers[i] = t_actor;
				return;
			}
		}
	}
	
	void CreateWalkers() {
		m_walkers = new List<walker_t>();
		
		// All 1000 entries are set up alike. The last one becomes the player entry, which
		// UpdateWalkers overwrites from the camera.
		for(int i=0; i < 1000; i++) {
			//Find linked pick nodes
			float t_pick_node = Random.Range(0f,m_nodes_totalweight);
			int t_start = 0;
			// Weighted pick: subtract each node's weight until the remainder fits. For example,
			// weights 2, 3 and 5 with a pick of 6.5 go 6.5→4.5→1.5 and select index 2. The index
			// never passes the last node.
			while(t_start >= 0 && t_start < m_nodes.Count-1 && t_pick_node > m_nodes[t_start].GetWeight()){
				t_pick_node -= m_nodes[t_start].GetWeight();
				t_start++;
			}

			// Same scheme over the start node's links, drawn from zero up to its GetMaxWeight.
			float t_pick_connection = Random.Range(0f,m_nodes[t_start].GetMaxWeight());
			int t_target = 0;
			while(t_target >= 0 && t_target < m_nodes[t_start].GetLinks().Count-1 && t_pick_connection > m_nodes[t_start].GetLinks()[t_target].GetWeight()){
				t_pick_connection -= m_nodes[t_start].GetLinks()[t_target].GetWeight();
				t_target++;
			}

			float t_rand_pos = Random.value;
			// Places the walker at a random fraction along the chosen edge, then scatters it
			// sideways by up to the path width interpolated at that fraction.
			Vector3 t_lerp_pos = Vector3.Lerp(m_nodes[t_start].transform.position, m_nodes[t_start].GetLinks()[t_target].transform.position, t_rand_pos);
			t_lerp_pos += new Vector3(Random.Range(-1f,1f), 0f, Random.Range(-1f,1f)) * Mathf.Lerp(m_nodes[t_start].m_pathWidth, ((cityWalkerNode) m_nodes[t_start].GetLinks()[t_target]).m_pathWidth, t_rand_pos);

			walker_t t_actor = new walker_t ();
			t_actor.start = m_nodes[t_start];
			t_actor.target = (cityWalkerNode) m_nodes[t_start].GetLinks()[t_target];
			// The goal is scattered around the target node within its path width, so walkers do
			// not all converge on one point.
			t_actor.goal = m_nodes[t_start].GetLinks()[t_target].transform.position + 
				new Vector3(Random.Range(-1f,1f), 0f, Random.Range(-1f,1f)) * t_actor.target.m_pathWidth;
			t_actor.position = t_lerp_pos;
			t_actor.active = false;
			t_actor.visible = false;
			t_actor.walking_speed = Random.Range(3f,6f);
			t_actor.dead = false;
			t_actor.radius = 2f;
			t_actor.cell = InvalidCell;

			m_walkers.Add(t_actor);
		}

		//Setup Visuals
		SetupWalkerVisual ();
	}

	void SetupWalkerVisual() {
		m_walkerObjects = new List<GameObject>();

		for(int i=0; i < m_walkers.Count-1; i++) {
			GameObject t_actorObj = (GameObject)Instantiate(m_walkerPrefab);
			t_actorObj.SetActive(false);
			t_actorObj.transform.parent = transform;
			t_actorObj.transform.localScale = new Vector3(1,Random.Range(0.77f,1.03f),1);
			t_actorObj.layer = 13; //Simulation layer
			m_walkerObjects.Add(t_actorObj);
		}
	}

	void UpdateWalkers () {
		//Update player position
		if(!m_camera){
			m_camera = GameObject.FindGameObjectWithTag("MainCamera");
		}
		if(m_camera){
			// The player's height is kept no lower than the first walker's. Velocity here is the
			// displacement since the last frame, not a per-second rate.
			walker_t t_player = m_walkers[m_walkers.Count-1];//Player walker, last in list
			Vector3 old = t_player.position;
			Vector3 t_position = m_camera.transform.position;
			t_position.y = Mathf.Max(m_walkers[0].position.y, t_position.y);
			t_player.position = t_position;
			t_position = m_camera.transform.forward * 10f;
			t_position.y = 0f;
			t_position += t_player.position;
			t_player.goal = t_position;
			t_player.velocity = t_player.position - old;
			t_player.start = null;
			t_player.target = null;

			// The radius sets how far the player pushes walkers: 2 with the rifle holstered,
			// growing by 4 per second up to 16 while it is drawn, and 0 with no rifle.
			Transform t_ri = m_camera.transform.parent.Find("Rifle");
			if(t_ri){
				if(t_ri.GetComponent<PlayerSniper_Rifle>().GetHolstered() == true){
					t_player.radius = 2f;
				} else{
					t_player.radius = Mathf.Min(16f, t_player.radius + 4f * Time.deltaTime);
				}
			} else{
				t_player.radius = 0f;
			}

			m_walkers[m_walkers.Count-1] = t_player;
		}

		Vector3 t_pos;
		walker_t t_actor;

		for(int i=0; i < m_walkers.Count-1; i++) {
			if(m_walkers[i].dead) continue;

			t_actor = m_walkers[i];

			t_pos = t_actor.goal - t_actor.position;

			// Arrival is within an eighth of the target's path width, for example 1 unit for a
			// width of 8. The target then becomes the new start, and a linked node is drawn with
			// the same weighted pick.
			if(t_pos.magnitude < t_actor.target.m_pathWidth * 0.125f) {
				t_actor.start = t_actor.target;
				float t_pick_connection = Random.Range(0f,t_actor.start.GetMaxWeight());
				int t_select = 0;
				while(t_select >= 0 && t_select < t_actor.start.GetLinks().Count-1 && t_pick_connection > t_actor.start.GetLinks()[t_select].GetWeight()){
					t_pick_connection -= t_actor.start.GetLinks()[t_select].GetWeight();
					t_select++;
				}

				t_actor.target = (cityWalkerNode) t_actor.start.GetLinks()[t_select];
				t_actor.goal = t_actor.target.transform.position + 
					new Vector3(Random.Range(-1f,1f), 0f, Random.Range(-1f,1f)) * t_actor.target.m_pathWidth;
			}

			t_actor.velocity = t_pos.normalized;
			// Progress along the leg: with 20 units from the start node to the goal and 5
			// remaining, t_lerp is 0.75. t_interpPos is that point on the straight line.
			float t_lerp = 1f - (t_pos.magnitude / (t_actor.start.transform.position - t_actor.goal).magnitude);
			Vector3 t_interpPos = Vector3.Lerp(t_actor.start.transform.position, t_actor.goal, t_lerp);
			Vector3 t_interpDist = t_interpPos - t_actor.position;
			float t_pathWidth = Mathf.Lerp(t_actor.start.m_pathWidth, t_actor.target.m_pathWidth, t_lerp);
			// A walker that has drifted from that line by more than the local path width is pulled
			// back by half its offset.
			if(t_pathWidth < t_interpDist.magnitude) {
				t_actor.velocity = t_actor.velocity + t_interpDist*0.5f;
			}

			t_actor.velocity = t_actor.velocity.normalized * t_actor.walking_speed;

			// Avoidance runs only for walkers marked visible, within 50 units of the camera. It
			// checks every other entry, the player included.
			if(t_actor.visible) {
				//walkers near each other
				for(int j=0; j < m_walkers.Count; j++){
					if(j != i){
						Vector3 vOff = m_walkers[j].position - t_actor.position;
						// Only neighbours within 6 units count (36 is 6 squared). The force is 1
						// at contact and 0 at 6 units.
						if(vOff.sqrMagnitude < 36f) {
							Vector3 vGoalOff = m_walkers[j].goal - m_walkers[j].position;
							
							float fForce = (6f - vOff.magnitude) / 6f;
							// Walkers heading the same way back off from one ahead of them, or
							// speed up by up to half when it is behind. A walker meeting one with
							// an opposing goal direction turns toward a perpendicular, with the
							// side chosen by the sign of the cross product.
							if(Vector3.Dot(t_pos, vGoalOff) > 0f) {
								if(Vector3.Dot(t_pos, vOff) > 0f) {
									//go back
									t_actor.velocity = t_actor.velocity - vOff.normalized * fForce;
								} else {
									//go faster
									t_actor.velocity = t_actor.velocity + t_actor.velocity * fForce * 0.5f;
								}
							} else {
								if(Vector3.Cross(t_pos, vOff).y < 0f) {
									t_actor.velocity = Vector3.Lerp(t_actor.velocity, new Vector3(t_actor.velocity.z, 0f, -t_actor.velocity.x), fForce);
								} else {
									t_actor.velocity = Vector3.Lerp(t_actor.velocity, new Vector3(-t_actor.velocity.z, 0f, t_actor.velocity.x), fForce);
								}
							}
							
							// The product of the radii is compared with the squared distance, so
							// overlap begins below its square root.
							float fSqrDt = t_actor.radius * m_walkers[j].radius;

							if(vOff.sqrMagnitude < fSqrDt) {
								float dt = (Mathf.Sqrt(fSqrDt) - vOff.magnitude) * 0.5f;
								Vector3 vOffset = vOff.normalized * dt;
								
								// Each of the two walkers moves by half the overlap. Against the
								// player entry, the walker takes the whole correction and the
								// player is not moved.
								if(j < m_walkers.Count-1) {
									t_actor.position = t_actor.position - vOffset;
									walker_t t_other = m_walkers[j];
									t_other.position = t_other.position + vOffset;
									m_walkers[j] = t_other;
								} else {
									t_actor.position = t_actor.position - vOffset * 2f;
								}
							}
						}
					}
				}
			}

			//if we dont stay flat, we will fall
			t_actor.velocity.y = 0f;

			//Accelerate
			t_actor.position += t_actor.velocity * Time.deltaTime;

			m_walkers[i] = t_actor;
		}
		
		if(m_camera) {
			UpdateWalkerVisual();
		}
	}

	void UpdateWalkerVisual () {
		Vector3 t_position;
		Vector3 t_diff;
		RaycastHit hit;

		for(int i = 0; i < m_walkers.Count-1; i++) {
			
			walker_t t_actor = m_walkers[i];
			t_diff = m_camera.transform.position - m_walkers[i].position;
			t_diff.y = 0;
			float distance = t_diff.sqrMagnitude;

			// Distances are squared and horizontal. Objects stay active within 200 units of the
			// camera.
			if(distance < 200f*200f && !t_actor.dead) {
				//enable visual gameObjects around player
				if (!t_actor.active) {
					t_actor.active = true;
					m_walkers[i] = t_actor;
					m_walkerObjects[i].SetActive(true);
				}

				//move visual
				t_position = m_walkers[i].position;

				// Snaps the height to the ground found by a 200-unit downward ray against layer 8.
				// Without a hit, the simulated height is kept.
				if(Physics.Raycast(t_position, -Vector3.up, out hit, 200f, 1<<8)) {
					t_position.y = hit.point.y;
				}

				m_walkerObjects[i].transform.position = t_position;
				// Turns toward the yaw of the velocity, easing a tenth of the way each frame.
				m_walkerObjects[i].transform.rotation = Quaternion.Lerp(m_walkerObjects[i].transform.rotation, Quaternion.Euler(0f, 180f/Mathf.PI*Mathf.Atan2(t_actor.velocity.x, t_actor.velocity.z), 0f), 0.1f);

				if(distance<50f*50f) {
					t_actor.visible = true;
				} else {
					t_actor.visible = false;
				}

				m_walkers[i] = t_actor;
			} else {
				// Dead walkers are revived once they are beyond 200 units, so the pool is reused
				// out of sight.
				if(t_actor.dead && distance > 200f*200f) {
					t_actor.dead = false;
					m_walkers[i] = t_actor;
				}
				//disable
				if(t_actor.active) {
					t_actor.active = false;
					t_actor.visible = false;
					m_walkers[i] = t_actor;
					m_walkerObjects[i].SetActive(false);
				}
			}
		}
	}
}

/*
 * Drives one alien enemy: each frame it raises or lowers a suspicion value per player target from
 * line of sight, distance and the target's stealth values, then turns the head through a sweep or
 * toward the chosen target's last seen spot, aims and randomly fires two spawned cannons, totals
 * health from child cores, and walks between linked path nodes. Start must run before Update,
 * since it caches the head bone, registers the instance and builds targets, cannons, core data and
 * patrol state. Static kill flags are shared by every instance and raise the suspicion floor in
 * all of them. Chosen-target suspicion of 1 switches the head from sweeping to tracking, and 2
 * enables firing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlienEnemy : MonoBehaviour {
	
	/// <summary>
	/// One tracked player; suspicion is clamped to at most 4, and the last seen position and
	/// velocity feed head aiming and cannon lead.
	/// </summary>
	private	struct thinkTarget_t {
		public	Transform	target;
		public	float		suspicion;
		public	Vector3		lastSeenPosition;
		public	Vector3		lastSeenVelocity;
	}
	
	/// <summary>
	/// Value of m_thinkTarget when no index into m_targets is chosen.
	/// </summary>
	private	const int		NO_TARGET = -1;
	
	public	bool			m_borderPatrol = false;
	public	bool			m_canBeCommander = true;
	
	public	bool			m_isPatrolling = false;
	public	float			m_minSearchAngle = -20.0f;
	public	float			m_maxSearchAngle = 20.0f;
	public	float			m_maxSearchPitch = 0.0f;
	/// <summary>
	/// Sweep offset in degrees from the head's reference pose: y is yaw, x is pitch; it persists,
	/// so a sweep resumes where it stopped after tracking.
	/// </summary>
	private	Vector3			m_searchAngle = Vector3.zero;
	private	float			m_searchRange = 65.0f;
	private	float			m_searchRangeAngle = 45.0f;
	/// <summary>
	/// Sweep phase 0 to 3 used by LookAtSearch.
	/// </summary>
	private	int				m_searchState;
	
	public	GameObject		m_cannonType;
	
	public	AudioClip		m_alertSound;
	public	GameObject		m_destroyEffect;
	
	private	Transform		m_headTransform;
	private	Quaternion		m_headTransformReference;
	private	Vector3			m_headForward;
	
	/// <summary>
	/// Copy of the chosen target's suspicion, or 0.5 when there is no target.
	/// </summary>
	private	float			m_thinkSuspicion;
	private	int				m_thinkTarget;
	private	List<thinkTarget_t>		m_targets;
	private	List<GameObject>		m_cannons;
	
	private	List<AlienCore>			m_cores;
	private	List<Transform>			m_coreLights;
	
	private	float					m_health;
	private	bool					m_isCommander;
	private bool					m_coresHurt;
	private	bool					m_performedDeath;
	
	/// <summary>
	/// Shared by all instances: each adds itself in Start and removes itself in OnDestroy.
	/// </summary>
	private static	List<AlienEnemy>		st_enemyList
		= new List<AlienEnemy>();
	public	float	ThinkSuspicion {
		get {
			return m_thinkSuspicion;
		}
	}
	public	static	List<AlienEnemy>	EnemyList {
		get {
			return st_enemyList;
		}
	}
	/// <summary>
	/// Set once any enemy's health reaches zero, and the second also when that enemy was commander;
	/// both stay set until ResetState.
	/// </summary>
	private	static bool st_enemyKilled = false;
	private static bool st_commanderKilled = false;
	
	public	static void ResetState() {
		st_enemyList.Clear();
		st_enemyKilled = false;
		st_commanderKilled = false;
	}
	
	/// <summary>
	/// SetAsCommander iterates m_cores built here, so it must be called after this Start has run.
	/// </summary>
	void Start() {
		m_headTransform = transform.Find("boneRoot")
				.Find("boneNeck").Find("boneHead");
		m_headTransformReference = m_headTransform.localRotation;
		
		st_enemyList.Add(this);
		
		TargetsGenerate();
		
		WeaponsGenerate();
		
		CoreInfoGenerate();
		
		PatrolInitialize();
	}
	
	void OnDestroy() {
		st_enemyList.Remove(this);
	}
	
	/// <summary>
	/// TargetsUpdate runs first so the head mode and firing below see this frame's suspicion.
	/// </summary>
	void Update() {
		TargetsUpdate();
		
		if (m_thinkSuspicion < 1.0f) {
			LookAtSearch();
		} else {
			LookAtTarget();
		}
		
		// The head bone's up axis serves as its forward; TargetsUpdate reads this value next frame
		// for its view cone test.
		m_headForward = m_headTransform.rotation * Vector3.up;
		
		WeaponsUpdate();
		
		// Each cannon fires independently with about a 20% chance per frame once suspicion reaches
		// 2.
		if (m_thinkTarget != NO_TARGET && m_thinkSuspicion >= 2.0f) {
			for (int i = 0; i < m_cannons.Count; ++i) {
				if (Random.value > 0.8f) {
					m_cannons[i].GetComponent<enemyCannon>().Fire();
				}
			}
		}
		
		if (!m_borderPatrol) {
			CoreInfoUpdate();
		}
		
		if (!m_borderPatrol && m_isPatrolling) {
			PatrolUpdate();
		}
	}
	
	/// <summary>
	/// Starting health is the summed core power divided by 3, e.g. three cores of power 10 give 10.
	/// </summary>
	private void CoreInfoGenerate() {
		m_health = 0.0f;
		
		m_cores = new List<AlienCore>();
		m_coreLights = new List<Transform>();
		
		CoreInfoGenerate_Recursive(transform);
		
		m_health /= 3.0f;
		
		m_coresHurt = false;
		m_isCommander = false;
		m_performedDeath = false;
	}
	
	/// <summary>
	/// Depth-first walk over every descendant; objects named "lightCore" that carry a light are
	/// collected for commander tinting.
	/// </summary>
	private void CoreInfoGenerate_Recursive(Transform n_transform) {
		foreach (Transform t in n_transform) {
			if (t.GetComponent<AlienCore>()) {
				m_cores.Add(t.GetComponent<AlienCore>());
				m_health += t.GetComponent<AlienCore>().m_power;
			}
			if (t.gameObject.name == "lightCore" && t.light) {
				m_coreLights.Add(t);
			}
			CoreInfoGenerate_Recursive(t);
		}
	}
	
	/// <summary>
	/// An intact core adds power/3 and a shot one adds power/3 minus power. With three cores of
	/// power 10, one shot core gives 3.33+3.33-6.67 = 0, which is lethal; with four such cores one
	/// shot leaves 3.33. m_coresHurt stays true once set.
	/// </summary>
	private void CoreInfoUpdate() {
		m_health = 0.0f;
		foreach (AlienCore ac_i in m_cores) {
			if (!ac_i.Shot) {
				m_health += ac_i.m_power / 3.0f;
			} else {
				m_health += ac_i.m_power / 3.0f - ac_i.m_power;
				m_coresHurt = true;
			}
		}
		// Destruction is delayed 0.3 s and Update keeps running meanwhile, so m_performedDeath
		// keeps the effect and kill flags to one time.
		if (m_health <= 0.0f && !m_performedDeath) {
			GameObject goDestroyEffect = (GameObject) Instantiate(m_destroyEffect,m_headTransform.position,Quaternion.identity);
			Destroy(goDestroyEffect,5.0f);
			foreach (GameObject cannon_i in m_cannons) {
				Destroy(cannon_i,0.3f);
			}
			Destroy(gameObject,0.3f);
			st_enemyKilled = true;
			m_performedDeath = true;
			if (m_isCommander) {
				st_commanderKilled = true;
			}
		}
	}
	
	/// <summary>
	/// Each call scales the body again by 1.2.
	/// </summary>
	public void SetAsCommander() {
		foreach (AlienCore ac_i in m_cores) {
			ac_i.SetColor(new Color(0.2f,0.1f,1.0f) * 1.5f);
		}
		foreach (Transform t_i in m_coreLights) {
			t_i.light.color = new Color(0.2f,0.1f,1.0f) * 1.5f;
		}
		m_isCommander = true;
		transform.localScale *= 1.2f;
	}
	
	/// <summary>
	/// Cannons are parented to this enemy's parent, not to it, so its transform does not move them;
	/// WeaponsUpdate places them every frame.
	/// </summary>
	private void WeaponsGenerate() {
		m_cannons = new List<GameObject>();
		for (int i = 0; i < 2; ++i) {
			GameObject cannon_i = (GameObject) Instantiate(m_cannonType);
			cannon_i.transform.parent = transform.parent;
			cannon_i.name = "alienCannon";
			m_cannons.Add(cannon_i);
		}
	}
	private void WeaponsUpdate() {
		// Left and right of this rotation place the cannons 3.3 units to each side of the head.
		Quaternion headQuat = m_headTransform.rotation * Quaternion.Euler(-90.0f,0.0f,90.0f);
		Vector3 targetPos = Vector3.zero;
		if (m_thinkTarget != NO_TARGET) {
			targetPos = m_targets[m_thinkTarget].lastSeenPosition;
			// Lead assumes 100 units per second from the body: a target 50 units away moving at 4
			// units per second is aimed 2 units ahead.
			float deltaTime = (m_targets[m_thinkTarget].lastSeenPosition - transform.position).magnitude / 100.0f;
			targetPos += m_targets[m_thinkTarget].lastSeenVelocity * deltaTime;
		}
		if (m_cannons.Count >= 1) {
			m_cannons[0].transform.position = m_headTransform.position + headQuat * Vector3.left * 3.3f;
			// Below suspicion 1 the cannons just follow the head's orientation.
			if (m_thinkTarget != NO_TARGET && m_thinkSuspicion >= 1.0f) {
				m_cannons[0].transform.rotation = Quaternion.FromToRotation(Vector3.forward,targetPos - m_cannons[0].transform.position);
			} else {
				m_cannons[0].transform.rotation = headQuat;
			}
		}
		if (m_cannons.Count >= 2) {
			m_cannons[1].transform.position = m_headTransform.position + headQuat * Vector3.right * 3.3f;
			if (m_thinkTarget != NO_TARGET && m_thinkSuspicion >= 1.0f) {
				m_cannons[1].transform.rotation = Quaternion.FromToRotation(Vector3.forward,targetPos - m_cannons[1].transform.position);
			} else {
				m_cannons[1].transform.rotation = headQuat;
			}
		}
	}
	
	/// <summary>
	/// At most one target per tag, since FindWithTag returns a single object; none are added if
	/// neither tag exists.
	/// </summary>
	private void TargetsGenerate() {
		m_targets = new List<thinkTarget_t>();
		GameObject player;
		thinkTarget_t thinkTarget;
		player = GameObject.FindWithTag("PlayerSniper");
		if (player) {
			thinkTarget.target = player.transform;
			thinkTarget.suspicion = 0.0f;
			thinkTarget.lastSeenPosition = thinkTarget.target.position;
			thinkTarget.lastSeenVelocity = Vector3.zero;
			m_targets.Add(thinkTarget);
		}
		player = GameObject.FindWithTag("PlayerSpotter");
		if (player) {
			thinkTarget.target = player.transform;
			thinkTarget.suspicion = 0.0f;
			thinkTarget.lastSeenPosition = thinkTarget.target.position;
			thinkTarget.lastSeenVelocity = Vector3.zero;
			m_targets.Add(thinkTarget);
		}
		m_thinkTarget = NO_TARGET;
	}
	
	/// <summary>
	/// Targets are regenerated while the list is empty, so players that appear later are picked up.
	/// </summary>
	private void TargetsUpdate() {
		if (m_targets.Count == 0) {
			TargetsGenerate();
		}
		// The choice is locked while suspicion is between 0.5 and 2. Score is (1/(d+1)+1) times
		// suspicion, e.g. suspicion 1 at distance 9 scores 1.1; zero suspicion still beats -1, so
		// any non-empty list yields a target, and ties keep the earlier one.
		if (m_thinkSuspicion <= 0.5f || m_thinkSuspicion >= 2.0f) {
			float maxSuspicion = -1.0f;
			m_thinkTarget = NO_TARGET;
			for (int i = 0; i < m_targets.Count; ++i) {
				float thinkSuspicion = 1.0f / ((m_headTransform.position - m_targets[i].target.position).magnitude + 1);
				thinkSuspicion = (thinkSuspicion + 1.0f) * m_targets[i].suspicion;
				if (thinkSuspicion > maxSuspicion) {
					m_thinkTarget = i;
					maxSuspicion = thinkSuspicion;
				}
			}
		}
		// Only targets carrying both stealth and movement components change; others are written
		// back unchanged.
		for (int i = 0; i < m_targets.Count; ++i) {
			thinkTarget_t target_i = m_targets[i];
			
			PlayerSniper_Stealth stealth_i = target_i.target.GetComponent<PlayerSniper_Stealth>();
			PlayerSniper_Movement movement_i = target_i.target.GetComponent<PlayerSniper_Movement>();
			if (stealth_i && movement_i) {
				float suspicionIntoMovement = stealth_i.NoticeValue;
				float activityMult = stealth_i.ActivityValue;
				
				float playerView = 0.0f;
				float playerRange = 0.0f;
				// Aims at the player's position raised by its height, or at its eye ray origin
				// once suspicion exceeds 1.
				Vector3 direction_i = (movement_i.transform.position - m_headTransform.position);
				direction_i.y += movement_i.GetPlayerHeight();
				if (target_i.suspicion > 1.0f) {
					direction_i = movement_i.EyeRay.origin - m_headTransform.position;
				}
				bool playerVisible = false;
				// Three rays drop by 0, 0.45 and 0.9 of player height; the target is visible if
				// any reaches it without hitting layers 8 or 13, stopping 0.25 short so the target
				// itself is not struck.
				for (int k = 0; k <= 2; ++k) {
					Vector3 movedDirection_i = direction_i;
					movedDirection_i.y -= movement_i.GetPlayerHeight() * k / 2.0f * 0.9f;
					if (Physics.Raycast(m_headTransform.position,movedDirection_i.normalized,
						movedDirection_i.magnitude - 0.25f,(1 << 8) | (1 << 13))
						== false) {
						playerVisible = true;
						break;
					}
				}
				// Full view needs the player facing the head and inside the head's 45 degree cone;
				// the facing tolerance widens up close, e.g. dot below 0 at distance 1 but below
				// -0.9 at 19.
				float lookError = 2.0f / (direction_i.magnitude + 1.0f);
				if ( Vector3.Dot(direction_i.normalized,stealth_i.GetLookRay().direction) < -1.0f + lookError
					&& Vector3.Dot(direction_i.normalized,m_headForward) > Mathf.Cos(m_searchRangeAngle * Mathf.Deg2Rad) ) {
					 playerView = 1.0f / (1.0f + Mathf.Max(0.0f,direction_i.magnitude - m_searchRange));
				}
				// 1 within 6 units, falling to 0 at 18, e.g. 0.5 at 12.
				playerRange = Mathf.Clamp((1.0f - (direction_i.magnitude / 18.0f)) * 1.5f,0.0f,1.0f);
				playerView += playerRange;
				activityMult += playerView;
				suspicionIntoMovement = Mathf.Clamp(suspicionIntoMovement + playerView * 1.1f,-1.0f,1.0f);
				
				// Suspicion changes at half rate until it passes 1.
				float forcedMult = 0.5f;
				if (target_i.suspicion > 1.0f) {
					forcedMult = 1.0f;
				}
				
				// Beyond search range the rate falls off, e.g. 0.5 at 69 units with range 65.
				float closerMult = 1.0f;
				if (direction_i.magnitude > m_searchRange) {
					closerMult = 1.0f / (1.0f + Mathf.Max(0.0f,(direction_i.magnitude - m_searchRange) * 0.25f));
				}
				// Visible: positive input grows suspicion scaled by activity and range, negative
				// decays at quarter rate. Hidden: negative input decays fully, otherwise it drops
				// by 0.1*(1-closerMult), which is zero inside search range, so suspicion holds
				// there.
				if (playerVisible) {
					if (suspicionIntoMovement > 0.0f) {
						target_i.suspicion += suspicionIntoMovement * activityMult * closerMult * Time.deltaTime * forcedMult;
					} else {
						target_i.suspicion += suspicionIntoMovement * 0.25f * Time.deltaTime * forcedMult;
					}
				} else {
					if (suspicionIntoMovement < 0.0f) {
						target_i.suspicion += suspicionIntoMovement * Time.deltaTime * forcedMult;
					} else {
						target_i.suspicion -= 0.1f * (1.0f - closerMult) * Time.deltaTime * forcedMult;
					}
				}

				// A commander kill keeps suspicion at least 1.75; hurt cores or any kill keep it
				// just above the tracking threshold of 1.
				if( st_commanderKilled )
				{
					target_i.suspicion = Mathf.Clamp(target_i.suspicion, 1.75f, 4.0f);
				}
				else
				if( m_coresHurt || st_enemyKilled )
				{
					target_i.suspicion = Mathf.Clamp(target_i.suspicion,1.01f,4.0f);
				}
				else
				{
					target_i.suspicion = Mathf.Clamp(target_i.suspicion,0.0f,4.0f);
				}
				// Last seen data only changes while visible, so tracking and cannons keep aiming
				// at the old spot when hidden.
				if (playerVisible) {
					Vector3 targetPosition = target_i.target.position;
					targetPosition.y += movement_i.GetPlayerHeight() * 0.5f;
					target_i.lastSeenPosition = targetPosition;
					target_i.lastSeenVelocity = target_i.target.rigidbody.velocity;
				}
			}
			
			// List elements are struct copies, so the modified value must be stored back.
			m_targets[i] = target_i;
		}
		// The alert sound plays when suspicion rises past 1 or past 2; else-if means one jump past
		// both plays it once.
		if (m_thinkTarget != NO_TARGET) {
			float lastSuspicion = m_thinkSuspicion;
			m_thinkSuspicion = m_targets[m_thinkTarget].suspicion;
			if (m_thinkSuspicion > 1.0f && lastSuspicion <= 1.0f) {
				GameObject sound_i = SoundPlayer.playOneShot(m_alertSound,m_headTransform.position,m_headTransform);
				sound_i.audio.minDistance = 80.0f;
				sound_i.audio.maxDistance = 120.0f;
				sound_i.audio.spread = 10.0f;
			}
			else if (m_thinkSuspicion > 2.0f && lastSuspicion <= 2.0f) {
				GameObject sound_i = SoundPlayer.playOneShot(m_alertSound,m_headTransform.position,m_headTransform);
				sound_i.audio.minDistance = 80.0f;
				sound_i.audio.maxDistance = 120.0f;
				sound_i.audio.spread = 10.0f;
			}
		} else {
			// 0.5 also lets the next frame retry target selection.
			m_thinkSuspicion = 0.5f;
		}
	}
	
	/// <summary>
	/// Sweep cycle: yaw down to the minimum at 20 degrees per second, pitch out to the limit at 10,
	/// yaw up to the maximum, pitch back until the sign flips, then restart at zero pitch.
	/// </summary>
	private void LookAtSearch() {
		if (Mathf.Abs(m_maxSearchPitch) < 0.1f) {
			m_maxSearchPitch = 0.1f;
		}
		if (m_searchState == 0) {
			m_searchAngle.y -= 20.0f * Time.deltaTime;
			if (m_searchAngle.y < m_minSearchAngle) {
				m_searchAngle.y = m_minSearchAngle;
				m_searchState += 1;
			}
		} else if (m_searchState == 1) {
			m_searchAngle.x += 10.0f * Time.deltaTime * Mathf.Sign(m_maxSearchPitch);
			if (Mathf.Abs(m_searchAngle.x) > Mathf.Abs(m_maxSearchPitch)) {
				m_searchAngle.x = m_maxSearchPitch;
				m_searchState += 1;
			}
		} else if (m_searchState == 2) {
			m_searchAngle.y += 20.0f * Time.deltaTime;
			if (m_searchAngle.y > m_maxSearchAngle) {
				m_searchAngle.y = m_maxSearchAngle;
				m_searchState += 1;
			}
		} else if (m_searchState == 3) {
			m_searchAngle.x -= 10.0f * Time.deltaTime * Mathf.Sign(m_maxSearchPitch);
			if (Mathf.Sign(m_searchAngle.x) * Mathf.Sign(m_maxSearchPitch) < 0.0f) {
				m_searchAngle.x = 0.0f;
				m_searchState = 0;
			}
		}
		
		m_headTransform.localRotation = m_headTransformReference * Quaternion.Euler(-m_searchAngle.y,0.0f,-m_searchAngle.x);
	}
	/// <summary>
	/// Converts the world direction to Euler angles and subtracts the body yaw to get a head-local
	/// turn.
	/// </summary>
	private void LookAtTarget() {
		if (m_thinkTarget != NO_TARGET) {
			Quaternion searchQuat = Quaternion.FromToRotation(Vector3.forward,m_targets[m_thinkTarget].lastSeenPosition - m_headTransform.position);
			Vector3 searchAngle = searchQuat.eulerAngles;
			m_headTransform.localRotation = m_headTransformReference * Quaternion.Euler(
				transform.rotation.eulerAngles.y - searchAngle.y,0.0f,-searchAngle.x);
		}
	}
	
	/// <summary>
	/// Built from the head forward stored in the last Update.
	/// </summary>
	public Ray LookAt {
		get {
			return new Ray(m_headTransform.position,m_headForward);
		}
	}
	
	/// <summary>
	/// PatrolUpdate uses the node system, so patrolling enemies need an object tagged Nodesys.
	/// </summary>
	private void PatrolInitialize() {
		GameObject nodeSystem = GameObject.FindWithTag("Nodesys");
		m_nodeSystem = nodeSystem ? nodeSystem.GetComponent<NodeSystem>() : null;
		if (m_nodeSystem == null) {
			Debug.LogError("Cannot run patrol sequence without node system");
		}
		m_previousNode2 = null;
		m_previousNode1 = null;
		m_previousNode0 = null;
		m_nextNode = null;
	}
	/// <summary>
	/// With no node chosen, it takes the nearest walker node that has links, else waits; the walker
	/// list must be non-empty.
	/// </summary>
	private void PatrolUpdate() {
		bool forcedSelect = false;
		if (m_nextNode == null) {
			List<NodeBase> walkerNodes = m_nodeSystem.WalkerNodes;
			NodeBase bestNode = walkerNodes[0];
			float dist = (bestNode.GetPathPosition() - transform.position).sqrMagnitude;
			foreach (NodeBase node_i in walkerNodes) {
				float sqrDist_i = (node_i.GetPathPosition() - transform.position).sqrMagnitude;
				if (sqrDist_i < dist) {
					dist = sqrDist_i;
					bestNode = node_i;
				}
			}
			if (bestNode.GetLinks() != null && bestNode.GetLinks().Count != 0) {
				m_nextNode = bestNode;
			} else {
				return;
			}
			forcedSelect = true;
		}
		
		Vector3 deltaPosition = m_nextNode.GetPathPosition() - transform.position;
		// Moves at up to 7 units per second without overshooting the node.
		transform.position += deltaPosition.normalized * Mathf.Min(deltaPosition.magnitude,7.0f * Time.deltaTime);
		// Faces the next node by yaw only.
		transform.rotation = Quaternion.Euler(0.0f,Mathf.Rad2Deg * Mathf.Atan2(deltaPosition.x,deltaPosition.z),0.0f);
		
		bool nextNodeFound = false;
		if (deltaPosition.magnitude < 1.0f) {
			nextNodeFound = true;
		}
		// On the forced first pick the nearest node becomes history at once, so the walker heads
		// straight to one of its neighbours.
		if (nextNodeFound || forcedSelect) {
			List<NodeBase> selectedLinks = new List<NodeBase>();
			selectedLinks.AddRange(m_nextNode.GetLinks());
			float maxWeight = m_nextNode.GetMaxWeight();
			NodeBase selectedNext = null;
			while (true) {
				// Rerolls when the pick repeats recent nodes: the last only with over 2 links
				// left, the one before with over 3, the third with over 4.
				selectedNext = m_nodeSystem.GetRandomNode(ref selectedLinks,maxWeight);
				if (selectedLinks.Count > 2 && selectedNext == m_previousNode0) {
					continue;
				}
				if (selectedLinks.Count > 3 && selectedNext == m_previousNode1) {
					continue;
				}
				if (selectedLinks.Count > 4 && selectedNext == m_previousNode2) {
					continue;
				}
				break;
			}
			m_previousNode2 = m_previousNode1;
			m_previousNode1 = m_previousNode0;
			m_previousNode0 = m_nextNode;
			m_nextNode = selectedNext;
		}
	}
	private	NodeSystem m_nodeSystem;
	private	NodeBase m_previousNode2;
	private	NodeBase m_previousNode1;
	private	NodeBase m_previousNode0;
	private	NodeBase m_nextNode;
	
	/// <summary>
	/// Draws the sweep wedge from 3 units above the body at search range, red when patrolling and
	/// white otherwise.
	/// </summary>
	private void OnDrawGizmosSelected() {
		Vector3 basePos = transform.position + new Vector3(0.0f,3.0f,0.0f);
		Vector3 minForward = basePos + transform.rotation * Quaternion.Euler(0.0f,m_minSearchAngle,0.0f) * Vector3.forward * m_searchRange;
		Vector3 maxForward = basePos + transform.rotation * Quaternion.Euler(0.0f,m_maxSearchAngle,0.0f) * Vector3.forward * m_searchRange;
		Vector3 minTopForward = basePos + transform.rotation * Quaternion.Euler(m_maxSearchPitch,m_minSearchAngle,0.0f) * Vector3.forward * m_searchRange;
		Vector3 maxTopForward = basePos + transform.rotation * Quaternion.Euler(m_maxSearchPitch,m_maxSearchAngle,0.0f) * Vector3.forward * m_searchRange;
		if (m_isPatrolling == false) {
			Gizmos.color = Color.white;
		} else {
			Gizmos.color = Color.red;
		}
		Gizmos.DrawLine(basePos,minForward);
		Gizmos.DrawLine(basePos,maxForward);
		Gizmos.DrawLine(minForward,maxForward);
		Gizmos.DrawLine(basePos,minTopForward);
		Gizmos.DrawLine(basePos,maxTopForward);
		Gizmos.DrawLine(minTopForward,maxTopForward);
		Gizmos.DrawLine(minForward,minTopForward);
		Gizmos.DrawLine(maxForward,maxTopForward);
	}
}

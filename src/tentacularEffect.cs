/*
 * Grows ten tentacles, each drawn by a LineRenderer on a generated child. Start removes existing
 * children and creates the tips; Update then moves one ten-point chain per tentacle inside a flat
 * array, point 0 at the object and each next point chasing a sine-wobbling offset from the one
 * before, rotated with the object. Rendering pairs children with chains in child order, so only
 * the generated tips may be children.
 */
using UnityEngine;

public class tentacularEffect : MonoBehaviour {

	private const int m_tentacleCount = 10;
	private const int m_tentacleLength = 10;
	public Material m_tentacleMaterial;
	private Vector3[] tentacle_shape;

	void Start () {
		for(int i = transform.childCount - 1; i >= 0; --i) {
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
		
		TentacleInit();
	}
	
	private void TentacleInit()
	{
		// Start has just cleared the children, so this creates all tips.
		if(m_tentacleCount > transform.childCount) {
			for(int i = 0 ; i < m_tentacleCount; ++i) {
				GameObject tip = new GameObject();
				tip.name = "Tentacle!";
				// Each tip keeps a random offset up to 0.07 units, added to its line when
				// rendering.
				tip.transform.position = transform.position + Random.onUnitSphere * 0.07f;
				tip.transform.parent = transform;
				
				tip.AddComponent<LineRenderer>();
			}
		}
		
		if(tentacle_shape == null)
			tentacle_shape = new Vector3[m_tentacleLength * m_tentacleCount];
	}
	
	void Update () {
		
		for(int i = 0 ; i < m_tentacleCount; ++i) {
			// Chain i uses slots i*10 to i*10+9.
			int offsetPoints_i = i * m_tentacleLength;
			
			tentacle_shape[offsetPoints_i] = transform.position;
			for(int j = 1 ; j < m_tentacleLength; ++j) {
				
				Vector3 syntheticPosition = new Vector3(3.5f,(2f * j)/m_tentacleLength, 0f);
				// The index-based terms give each tentacle its own resting direction; the time
				// terms make it wave.
				syntheticPosition.y = Mathf.Sin(Time.time * 2.3f + (j + offsetPoints_i) * 0.43f) + Mathf.Abs(Mathf.Sin(offsetPoints_i * 0.15709999f)) * 2f;
				syntheticPosition.z = Mathf.Sin(Time.time * 2.12f + (j + offsetPoints_i) * 0.45f) + Mathf.Cos(offsetPoints_i * 0.15709999f) * 2f;
				
				Vector3 targetPos_j = tentacle_shape[offsetPoints_i + j - 1] + transform.rotation * syntheticPosition * 0.5f;
				Vector3 deltaPos_j = targetPos_j - tentacle_shape[offsetPoints_i + j];
				
				if(deltaPos_j.magnitude > 0) {
					
					// Moves at most 12 units per second but never leaves a point over 4 units
					// behind its target: a gap of 10 at 1/60 s moves 6.
					deltaPos_j = deltaPos_j.normalized * Mathf.Max(
						Mathf.Min(deltaPos_j.magnitude,Time.deltaTime * 12f),
						deltaPos_j.magnitude - 4f);
				}
				tentacle_shape[offsetPoints_i + j] += deltaPos_j;
			}
		}
		
		
		int tentacleOffset = 0;
		foreach(Transform tip in transform) {
			int offsetPoints_i = tentacleOffset * m_tentacleLength;
			LineRenderer tipRenderer = tip.GetComponent<LineRenderer>();
			tipRenderer.useWorldSpace = true;
			tipRenderer.material = m_tentacleMaterial;
			tipRenderer.SetWidth(0.6f,0.0f);
			tipRenderer.SetColors(new Color(0.5f,0.25f,0.0f),Color.black);
			tipRenderer.SetVertexCount(m_tentacleLength);
			for(int i = 0 ; i < m_tentacleLength; ++i) {
				tipRenderer.SetPosition(i,
					tentacle_shape[offsetPoints_i + i] + transform.rotation * tipRenderer.transform.localPosition);
			}
			
			tentacleOffset ++;
		}
	}
}

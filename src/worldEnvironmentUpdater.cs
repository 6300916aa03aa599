using UnityEngine;

// Gets attached to an empty object and rotates some directional lights to look like the sun.

[ExecuteInEditMode]
public class worldEnvironmentUpdater : MonoBehaviour {
	
	public float m_timeOfDay = 1400f; // Time of day in military format
	public Vector3 m_planarAnglePre = new Vector3(0f, 25f, 11f); // Angle of the sun AKA Right ascension (angle the time-of-day rotates the suns above)
	public Vector3 m_planarAnglePost = new Vector3(0f, 25f, 0f); // Angle of the sun AKA Right ascension (angle the time-of-day rotates the suns above)
	public Light m_lightSun; // Directional light representing the sun
	public Light m_lightSecondaryWarm; // Directional light representing the warm spill light
	public Light m_lightSecondaryCold; // Directional light representing the cold spill light

	public Color m_skyColor = new Color(0.55f, 0.7f, 0.92f); // Color of the sky at noon
	public Color m_warmColor = new Color(0.6f, 0.5f, 0.3f); // Warm color of the secondary lights
	public Color m_coldColor = new Color(0.17f, 0.1f, 0.5f); // Cold color of the secondary lights
	public Color m_skyColorNight = new Color(0.05f, 0.05f, 0.14f); // Color of the sky at night
	public Color m_sunColorDawn = new Color(0.7f, 0.7f, 0.2f); // Color of the sun's light at dawn
	public Color m_sunColorDusk = new Color(0.8f, 0.2f, 0.2f); // Color of the sun's light at dusk
	
	protected Camera m_camera;

	// Initialization
	void Start() {
		GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
		if(go){
			m_camera = go.camera;
		}
	}
	
	// Update the sun and sky every frame (because you can tinker with lighting settings in the editor)
	void Update() {
		if(!m_camera){
			GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
			if(go){
				m_camera = go.camera;
			}
		}else{
			// Maps 0-2400 to degrees minus 90. 1200 gives 90 and 0 gives -90, so noon and midnight
			// sit opposite each other.
			float timeOfDay = m_timeOfDay / 2400f * 360f - 90f; // Time of day as an angle.

			// Pre and post rotations tilt the plane the sun sweeps through. The time-of-day pitch
			// is applied between them.
			m_lightSun.transform.rotation = 
				Quaternion.Euler(m_planarAnglePre) *
					Quaternion.Euler(timeOfDay, 0f, 0f) *
					Quaternion.Euler(m_planarAnglePost); // Gives you the angle of the directional light representing the sun.
			// The spill lights keep fixed offsets from the sun, so they turn with it.
			m_lightSecondaryWarm.transform.rotation = m_lightSun.transform.rotation*Quaternion.Euler(-104f, 13f, 13f); // Gives you the angle of the directional light representing the warm spill light.
			m_lightSecondaryCold.transform.rotation = m_lightSun.transform.rotation*Quaternion.Euler(13f, 104f, -13f); // Gives you the angle of the directional light representing the cold spill light.

			Vector3 forward = m_lightSun.transform.forward; // Get the global forward vector of the directional light.
			
			// Update the properties of the sun. Black at night, brightly colored at noon.
			m_lightSun.intensity = Mathf.Clamp(-forward.y * 2f + 0.2f, 0f, 0.6f);
			m_lightSun.shadowStrength = Mathf.Clamp(-forward.y * 4f, 0f, 1f);
			// fBias runs -10..10 with sun height. fLerpFactor is 0 below the horizon and reaches 1
			// once -forward.y is 0.1.
			float fBias = Mathf.Clamp(-forward.y * 10f, -10f, 10f);
			float fLerpFactor = Mathf.Clamp(fBias, 0f, 1f);
			m_lightSun.color = Color.Lerp(m_skyColor, Color.white, Mathf.Clamp(fLerpFactor*5f, 0f, 1f));

			// Before 1200 the sun is tinted with the dawn colour near the horizon, otherwise with
			// the dusk colour. The tint fades out once fLerpFactor passes 0.9.
			if(m_timeOfDay<1200f) m_lightSun.color = Color.Lerp(m_sunColorDawn, m_lightSun.color, Mathf.Clamp((fLerpFactor-0.4f)*2f, 0f, 1f));
			else m_lightSun.color = Color.Lerp(m_sunColorDusk, m_lightSun.color, Mathf.Clamp((fLerpFactor-0.4f)*2f, 0f, 1f));

			// Update the skybox based on the angle of the sun:
			m_camera.backgroundColor = Color.Lerp(m_skyColorNight, m_skyColor, fLerpFactor);
			// Near the horizon (small |fBias|) the sky is pushed toward the dawn or dusk colour.
			// It is fully plain once |fBias| reaches 2.8.
			if(m_timeOfDay < 1200f) m_camera.backgroundColor = Color.Lerp(m_camera.backgroundColor*0.5f+m_sunColorDawn, m_camera.backgroundColor, Mathf.Clamp(Mathf.Abs(fBias)*0.5f-0.4f, 0f, 1f));
			else m_camera.backgroundColor = Color.Lerp(m_camera.backgroundColor*0.5f+m_sunColorDusk, m_camera.backgroundColor, Mathf.Clamp(Mathf.Abs(fBias)*0.5f-0.4f, 0f, 1f));

			//Fog setup
			RenderSettings.fog = true;
			RenderSettings.fogMode = FogMode.Linear;
			RenderSettings.fogStartDistance = 10f;
			// Fog ends at the far clip plane and uses the sky colour, so distant geometry blends
			// into the background.
			RenderSettings.fogEndDistance = m_camera.farClipPlane;
			RenderSettings.fogColor = m_camera.backgroundColor;
			// Ambient light is lowest when the sun intensity is near 0.4.
			RenderSettings.ambientLight = m_camera.backgroundColor * Mathf.Abs(0.4f - m_lightSun.intensity) * 0.125f;
			
			// Update the secondary lights (lower the day-time intensity)
			m_lightSecondaryWarm.color = m_warmColor;
			m_lightSecondaryCold.color = m_coldColor;
			// The warm spill follows the sun within 0.05-0.3. The cold spill rises as the sun
			// dims, within 0.1-0.3, so night still has fill light.
			m_lightSecondaryWarm.intensity = Mathf.Clamp(m_lightSun.intensity, 0.05f, 0.3f);
			m_lightSecondaryCold.intensity = Mathf.Clamp(0.6f - m_lightSun.intensity, 0.1f, 0.3f);
		}
	}
}

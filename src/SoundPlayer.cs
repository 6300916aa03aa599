/*
 * Spawns a game object at a position, optionally parented, that plays a clip with fixed 3D audio
 * settings. KillOnSoundEnd destroys it when playback stops, and the object is returned.
 */
using UnityEngine;


public class SoundPlayer
{
	public static GameObject playOneShot( AudioClip n_clip, Vector3 position, Transform n_parent = null )
	{
		GameObject go = new GameObject();
		go.transform.position = position;
		go.transform.parent = n_parent;
		go.name = "Oneshot Sound";

		AudioSource s = go.AddComponent< AudioSource >();
		s.clip = n_clip;

		s.minDistance = 6.0f;
		s.maxDistance = 50.0f;
		s.rolloffMode = AudioRolloffMode.Logarithmic; 
		s.dopplerLevel = 0.5f;
		s.spread = 90.0f;

		s.volume = 1.0f;
		s.pitch = 1.0f;

		s.Play();

		go.AddComponent< KillOnSoundEnd >();

		return go;
	}
}

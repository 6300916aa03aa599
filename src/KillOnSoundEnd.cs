/*
 * Destroys its object once its audio stops; without audio, only removes itself.
 */
using UnityEngine;

public class KillOnSoundEnd : MonoBehaviour 
{
	void Start () 
	{
		if( !audio )
			Destroy( this );
	}

	void Update()
	{
		if( ! audio.isPlaying )
			Destroy( gameObject );
	}
}

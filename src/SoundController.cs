using UnityEngine;

/// <summary>
/// Engine sounds of the truck; TurnEngine mutes them while the engine is off.
/// </summary>
public class SoundController : MonoBehaviour {
	public AudioSource[] engineSounds;

	public void MuteSounds(bool mute){
		for(int i = 0; i < engineSounds.Length; i++){
			engineSounds[i].mute = mute;
		}
	}
}

/*
 * Plays the source on each Interact when one is set, using whatever clip the source holds.
 */
using UnityEngine;

public class SoundOnInteract : Interactable
{
	public AudioSource source;
	public AudioClip clip;
	
	
	public override void Interact() {
		if (source != null) {
			source.Play();
		}
	}
}

/*
 * Fires UnityEvents on interaction. Without Toggle it always fires onInteract; with Toggle it
 * alternates between onInteract and onToggleBack. fireOnce ignores every interaction after the
 * first. Play and Stop drive an AudioSource, choosing a random clip when sounds has entries.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnInteract : Interactable
{

    public UnityEvent onInteract;
    public bool Toggle;
    bool _toggled = false;
    public UnityEvent onToggleBack;

    public bool fireOnce;
    bool _fired = false;

    public AudioSource source;

    public AudioClip[] sounds;
        

    public override void Interact() {

        if (fireOnce && _fired) { return; }
        // With both fireOnce and Toggle set, onToggleBack can never fire.
        if (fireOnce) { _fired = true; }


	    if (!_toggled) {
			if (onInteract != null) {
				onInteract.Invoke();
			}

            if (Toggle) {
                _toggled = true;
            }

        }else {

            if (onToggleBack != null) {
                onToggleBack.Invoke();
            }
            _toggled = false;
        }
        
    }

    public void Play() {
        if(source != null && sounds.Length > 0) {
            source.clip = sounds[Random.Range(0, sounds.Length)];
            
        }
        if (source != null) {
            source.Play();
        }
    }
    public void Stop() {
        if (source != null) {
            source.Stop();
        }
    }
}

/*
 * Invokes onTrigger the first time any collider enters this trigger or Interact is called. Every
 * later call returns early.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnTrigger : MonoBehaviour
{

    public UnityEvent onTrigger;

    bool _fired = false;


    private void OnTriggerEnter(Collider col) {
        Interact();
    }

    public void Interact() {


        if (_fired) { return; }
        _fired = true;

        if (onTrigger != null) {
            onTrigger.Invoke();
        }
       

        
    }
}

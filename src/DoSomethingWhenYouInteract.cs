/*
 * An Interactable whose Awake, Start and Interact all have empty bodies, so interacting with it
 * does nothing.
 */
using UnityEngine;

public class DoSomethingWhenYouInteract : Interactable
{
   

    private void Awake() {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public override void Interact() {
    }
}

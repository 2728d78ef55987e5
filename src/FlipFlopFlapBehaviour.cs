/*
 * A three-state tab that cycles through Comrade, Suspect and Marked. Each flop turns the flap
 * another -120 degrees, so three flops make a full turn.
 */
using UnityEngine;

public class FlipFlopFlapBehaviour : Interactable
{
    public GameObject Flap;

    bool _ignoreInteract;

    FlipStates state = FlipStates.Comrade;

    public enum FlipStates{
        Comrade,Suspect,Marked
    }

    public override void Interact() {
        // Ignores presses until the 0.3-second flap tween completes. Direct Flop calls skip this
        // guard.
        if (_ignoreInteract) { return; }

        _ignoreInteract = true;
        Flop();
    }

    public void Flop() {
        // Wraps Marked (2) + 1 = 3 back to Comrade (0).
        state = (FlipStates)Mathf.Repeat((int)state + 1, 3);
        LeanTween.rotateAround(Flap, Flap.transform.forward, -120, 0.3f).setOnComplete(() => {
            _ignoreInteract = false;
        });





    }

    public int GetState() {
        return (int)state;
    }

}

/*
 * One switchboard line. Every pin registers in a shared static list and advances a playback
 * position for its looping clip, even while nobody listens. Interacting with an idle pin plays its
 * loop on the player's headphone source from that position, shows its text, deactivates all pins,
 * marks itself active and attaches the jack. Interacting with the active pin stops audio, hides
 * the dialogue, deactivates all pins and detaches the jack. UpdatePhoneLoop restarts an active pin
 * after phoneLoop and lineLoop change.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhoneLinePin : Interactable
{

    AudioSource Headphone;
    bool _ignoreInteract;

    public AudioClip deadLine;

    bool _isActive = false;

    [HideInInspector]
    public AudioClip phoneLoop;
    [HideInInspector]
    public string lineLoop;

    public string deadText = "~~~~~ buzz ~~~~~";
    public Font deadFont;

    /// <summary>
    /// Shared by every pin; each one adds itself in Start.
    /// </summary>
    static List<PhoneLinePin> allPhoneLines = new List<PhoneLinePin>();

    [HideInInspector]
    public ComradeProfile _myProfile;
    [HideInInspector]
    public Font _myFont;

    public FlipFlopFlapBehaviour Flipper;

    float _loopPhoneTime;
    public AudioSource sfx;

    // Start is called before the first frame update
    void Start()
    {
        Headphone = Player.Instance.Headphone;

          allPhoneLines.Add(this);

        // Each line starts at a random offset between 0 and 10 seconds.
        _loopPhoneTime = Random.Range(0f,10f);

        // This Flop moves every line's tab from Comrade to Suspect.
        Flipper.Flop();
    }

    // Update is called once per frame
    void Update()
    {

        if (_isActive) {

            // While active, the line follows the real playback time, so a later replug resumes
            // from that point.
            _loopPhoneTime = Headphone.time;
            UIManager.Instance.ShowDialogue(Headphones.Instance.onHead); 

        }else {

            // Lines without a clip keep no position.
            if(phoneLoop == null) { return; }
            _loopPhoneTime += Time.deltaTime;

            // Wraps like a looping source. A 10-second offset on a 6-second clip resets to 0 on
            // the next frame.
            if (_loopPhoneTime >= phoneLoop.length) {
                _loopPhoneTime = 0;
            }
        
        }




    }

    public override void Interact() {
      
        if (!_isActive) {

            sfx.Play();
            Headphone.clip = phoneLoop;
            Headphone.loop = true;
            Headphone.Play();
            // Time is set after Play so that the loop starts at this line's running position.
            Headphone.time = _loopPhoneTime;

            UIManager.Instance.SetText(lineLoop,_myFont);
            UIManager.Instance.ShowDialogue( true);

            // Clearing every pin before setting this one keeps at most one line active.
            for (int i = 0; i < allPhoneLines.Count; i++) {

                allPhoneLines[i].Reset();
            }

            _isActive = true;
            SwitchBoard.Instance.AttachJackToLine(this);

        } else {

            sfx.Play();
            Headphone.Stop();
            UIManager.Instance.ShowDialogue( false);


            for (int i = 0; i < allPhoneLines.Count; i++) {

                allPhoneLines[i].Reset();
            }

            SwitchBoard.Instance.DetachJack();

        }       
    }

    public void Reset() {
        _isActive = false;
    }

    /// <summary>
    /// Only an active pin restarts, at time 0 with the new text. Idle pins pick up the new clip on
    /// their next plug-in.
    /// </summary>
    public void UpdatePhoneLoop() {

        if (_isActive) {
            Headphone.clip = phoneLoop;
            Headphone.time = 0;
            Headphone.Play();
            UIManager.Instance.SetText(lineLoop, _myFont);
        }

    }
}

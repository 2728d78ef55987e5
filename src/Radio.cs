/*
 * The radio on the desk. Its source plays under the title at volume 0, and CameraController's
 * title crossfade raises it to 1 through the static Instance.
 */
using UnityEngine;

public class Radio : MonoBehaviour
{
    public static Radio Instance;

    [HideInInspector]
    public AudioSource _Source;

    void Awake() {
        Instance = this;
        _Source = GetComponent<AudioSource>();
    }
}

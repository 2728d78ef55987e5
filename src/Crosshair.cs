/*
 * Swaps the on-screen crosshair. It shows a small 16x16 default when nothing is targeted, and a
 * 40x40 holdable or held sprite otherwise. Hide clears the image colour so the crosshair is
 * invisible while staying enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class Crosshair : MonoBehaviour
{
    public static Crosshair Instance;

    public Sprite crosshair, holdable,held;

    Image root;

    private void Awake() {
        root = GetComponent<Image>();
        Instance = this;
    }


    public void SwitchTo(bool interactable,bool _held) {
        root.sprite = interactable ? (_held? held : holdable ): crosshair;
        if (interactable) {
            root.rectTransform.sizeDelta =new Vector2(40, 40);
        }else {
            root.rectTransform.sizeDelta = new Vector2(16, 16);
        }
    }

    public void Hide(bool h) {
        root.color = h ? Color.clear : Color.white;
    }
}

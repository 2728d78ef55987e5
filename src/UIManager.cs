/*
 * The screen overlay: a black fade, the title, a zoom bar, and a dialogue panel with the text and
 * font of the line being listened to. Other scripts reach it through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public Image Fade;
    public Text Title;
    public Image ZoomBar;
    public GameObject DialoguePanel;
    public Text DialogueText;

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Fades the screen in from black over the given seconds.
    /// </summary>
    public void FadeIn(float seconds) {
        LeanTween.value(1, 0, seconds).setOnUpdate((float v) => Fade.color = WithAlpha(Fade.color, v));
    }

    public void FadeOutTitle() {
        LeanTween.value(1, 0, 1.5f).setOnUpdate((float v) => Title.color = WithAlpha(Title.color, v));
    }

    public void SetZoomProgress(float progress) {
        ZoomBar.fillAmount = progress;
    }

    public void ShowDialogue(bool show) {
        DialoguePanel.SetActive(show);
    }

    public void SetText(string text, Font font) {
        DialogueText.text = text;
        DialogueText.font = font;
    }

    static Color WithAlpha(Color c, float a) {
        c.a = a;
        return c;
    }
}

/*
 * Holds an opaque intro panel and fades it out on request, then deactivates the object 0.2 seconds
 * after the fade ends.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{

    private UIPanel panel;
    private string disable = "Disable";

    void Awake()
    {
        panel = GetComponent<UIPanel>();
    }

    void OnEnable()
    {
        panel.alpha = 1f;
    }

    public void OnLevelSetted()
    {
        FadeOut(0.7f, 1.5f);
    }

    public void Refresh()
    {
        FadeOut(0.4f, 0.5f);
    }

    public void FadeOut(float duration, float delay)
    {
        CancelInvoke(disable);
        panel.alpha = 1f;
        TweenAlpha.Begin(gameObject, duration, 0f, 0f).delay = delay;
        // For OnLevelSetted, 1.5 + 0.7 + 0.2 disables the object 2.4 seconds after the call.
        Invoke(disable, delay + duration + 0.2f);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }
}

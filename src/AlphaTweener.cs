using UnityEngine;

/// <summary>
/// Fades its widget or panel from "from" to "to" after delay seconds.
/// </summary>
public class AlphaTweener : MonoBehaviour
{
    public float delay;

    [SerializeField]
    private float from = 1f;
    [SerializeField]
    private float to;
    [SerializeField]
    private float duration = 0.3f;

    public void Tween()
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = from;
        }
        TweenAlpha.Begin(gameObject, duration, to, delay);
    }
}

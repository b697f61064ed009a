using UnityEngine;

/// <summary>
/// Sets its label's text with a small scale pop.
/// </summary>
public class TweenSetter : MonoBehaviour
{
    [SerializeField]
    private Vector3 popScale = new Vector3(1.2f, 1.2f, 1f);
    [SerializeField]
    private float popDuration = 0.2f;

    /// <summary>
    /// The text shows at once; the pop back to normal size starts after delay seconds.
    /// </summary>
    public void SetText(string text, int delay)
    {
        GetComponent<UILabel>().text = text;
        transform.localScale = popScale;
        TweenScale.Begin(gameObject, popDuration, Vector3.one).delay = delay;
    }
}

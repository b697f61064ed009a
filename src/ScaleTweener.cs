using UnityEngine;

/// <summary>
/// Scales from "from" to "to" after delay seconds, or back from "to" to "from" when reversed.
/// </summary>
public class ScaleTweener : MonoBehaviour
{
    public float delay;

    [SerializeField]
    private Vector3 from = Vector3.zero;
    [SerializeField]
    private Vector3 to = Vector3.one;
    [SerializeField]
    private float duration = 0.3f;

    public void Tween(bool reverse)
    {
        transform.localScale = reverse ? to : from;
        TweenScale.Begin(gameObject, duration, reverse ? from : to).delay = delay;
    }
}

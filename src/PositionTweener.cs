using UnityEngine;

/// <summary>
/// Moves from the local position "from" to "to" after delay seconds.
/// </summary>
public class PositionTweener : MonoBehaviour
{
    public float delay;

    [SerializeField]
    private Vector3 from;
    [SerializeField]
    private Vector3 to;
    [SerializeField]
    private float duration = 0.3f;

    public void Tween()
    {
        transform.localPosition = from;
        TweenPosition.Begin(gameObject, duration, to).delay = delay;
    }
}

using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Counts its label from 0 up to a value over duration seconds.
/// </summary>
public class CountToValue : MonoBehaviour
{
    public UILabel label;

    [SerializeField]
    private float duration = 1f;

    private Coroutine counting;

    void Awake()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Without a formatter the plain number is shown. The last value shown is exactly "to".
    /// </summary>
    public void StartCounting(int to, float delay, Func<int, string> formatter)
    {
        Stop();
        counting = StartCoroutine(Count(to, delay, formatter));
    }

    public void Stop()
    {
        if (counting != null)
        {
            StopCoroutine(counting);
            counting = null;
        }
    }

    IEnumerator Count(int to, float delay, Func<int, string> formatter)
    {
        Show(0, formatter);
        if (delay > 0f)
        {
            yield return Yielders.Get(delay);
        }

        float elapsed = 0f;
        while (elapsed < duration)
        {
            Show(Mathf.RoundToInt(Mathf.Lerp(0f, to, elapsed / duration)), formatter);
            yield return null;
            elapsed += Time.deltaTime;
        }
        Show(to, formatter);
        counting = null;
    }

    void Show(int value, Func<int, string> formatter)
    {
        label.text = formatter != null ? formatter(value) : value.ToString();
    }
}

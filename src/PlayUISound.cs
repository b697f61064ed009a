using UnityEngine;

public class PlayUISound : MonoBehaviour
{
    /// <summary>
    /// Plays this object's AudioSource when the UI sound option is on.
    /// </summary>
    public void PlayIfCan()
    {
        if (GameManager.Instance != null && GameManager.Instance.options.uiSound)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}

/*
 * Shows the counter object one second after each enable; HideCounter hides it and cancels any
 * pending show.
 */
using UnityEngine;

public class NewRoundContainter : MonoBehaviour {

    [SerializeField]
    private GameObject counter;

    void OnEnable()
    {
        // Cancelling first keeps a show queued by an earlier enable from firing early or twice.
        CancelInvoke("ShowCounter");
        if (counter != null)
        {
            counter.SetActive(false);
        }
        Invoke("ShowCounter", 1f);
    }

    private void ShowCounter()
    {
        if (counter != null)
        {
            counter.SetActive(true);
        }
    }

    public void HideCounter()
    {
        CancelInvoke("ShowCounter");
        if (counter != null)
        {
            counter.SetActive(false);
        }
    }
}

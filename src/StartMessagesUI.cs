/*
 * Show runs its configured delegates and activates the listed objects at once. Hide waits
 * hideDelay seconds in a coroutine, then runs the hide delegates and deactivates the same objects.
 */
using UnityEngine;
using System.Collections;

public class StartMessagesUI : MonoBehaviour {


    [SerializeField]
    private GameObject[] activeObj;
    [SerializeField]
    private EventDelegate[] showFunc;
    [SerializeField]
    private EventDelegate[] hideFunc;
    [SerializeField]
    private float hideDelay;

    public void Show()
    {
        foreach (EventDelegate d in showFunc) {
            d.Execute();
        }

        foreach (GameObject o in activeObj) {
            o.SetActive(true);
        }
    }

    public void Hide()
    {
        // Each call starts its own coroutine, so several calls run the hide steps several times.
        StartCoroutine(HideCo());
        

    }
    IEnumerator HideCo()
    {
        yield return Yielders.Get(hideDelay);

        foreach (EventDelegate d in hideFunc)
        {
            d.Execute();
        }

        foreach (GameObject o in activeObj)
        {
            o.SetActive(false);
        }
        yield return null;
    }
}

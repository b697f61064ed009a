/*
 * Runs a start countdown over a row of light objects. Each enable turns all lights off and
 * restarts CountDown, which after 2 s moves one lit light along every 0.6 s with a tick sound,
 * then starts the level and hides itself.
 */
using UnityEngine;
using System.Collections;

public class CounterUI : MonoBehaviour {

    [SerializeField] private GameObject[] lights;

    private int counter = 0;
    private bool ok = false;

    private string countDownFunc = "CountDown";

    void OnEnable()
    {
        counter = 0;
        ok = false;
        ResetLights();
        StartCoroutine(countDownFunc);
    }

    [SerializeField]
    static CounterUI Instance;

    void Awake()
    {
        Instance = this;
    }

    private void ResetLights()
    {
        TurnLights(false);
    }

    IEnumerator CountDown()
    {
        yield return Yielders.Get(2f);

        // The first light is lit before the loop, so lights must hold at least one entry.
        lights[counter].SetActive(true);

        // Exactly three ticks run whatever the array length; the bounds check below only guards
        // lighting the next entry.
        while (counter < 3)
        {
            AudioController.Instance.TimeUpCounter(true);
            yield return Yielders.Get(0.6f);

            lights[counter].SetActive(false);
            counter++;

            if (lights.Length > counter)
            {
                lights[counter].SetActive(true);
            }
        }
        
        // ok limits the level start to once per enable, since OnEnable resets it to false.
        if (!ok) {
            ok = true;
            AudioController.Instance.TimeUpCounter(false);
            LevelManager.Instance.ChangeLevelState(LevelState.Started);
        }

        yield return Yielders.Get(0.5f);

        TurnLights(false);
        gameObject.SetActive(false);

    }

    void TurnLights(bool on)
    {
        for(int i=0;i<lights.Length;i++){
            lights[i].SetActive(on);
        }
    }
}

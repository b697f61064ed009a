/*
 * Shows laps as completed/total, starting at 0 over the level's lap count, and updates from the
 * lap event while enabled.
 */
using UnityEngine;

public class LapsTextUI : MonoBehaviour {

    private UILabel label;

	// Use this for initialization
	void Awake () {
        label = GetComponent<UILabel>();
        label.text = "0/" + LevelManager.Instance.lapCount.ToString();
	}

    void OnEnable()
    {
        Delegates.OnLapTriggered += ShowLaps;
    }

    void OnDisable()
    {
        Delegates.OnLapTriggered -= ShowLaps;
    }

    void ShowLaps(int playerLaps, int levelLaps)
    {
        // Both numbers come from the event, so the total can differ from the one set in Awake.
        label.text = playerLaps + "/" + levelLaps;
    }
}

/*
 * On click stops the results list, the crowd sound, then finishes the game.
 */
using UnityEngine;

public class GameOverButton : MonoBehaviour {

    void OnClick()
    {
        GetComponentInParent<ResultListUI>().Stop();
        AudioController.Instance.CrowdClamping(false);
        LevelManager.Instance.GameFinished();
    }
}

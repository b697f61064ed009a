/*
 * On enable shows the position score from the last results, formatted by Custom.ToPosScore.
 */
using UnityEngine;

public class RoundPosText : MonoBehaviour {

    private UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        label.text = Custom.ToPosScore(LevelManager.Instance.results.positionScore);
    }
}

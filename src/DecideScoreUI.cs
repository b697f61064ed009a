/*
 * Shows either the high-score object or the normal-score object, chosen by the last results, and
 * counts the level score up on the shown object's CountToValue. Counting starts only for distance
 * missions; other mission types show the object without starting the counter.
 */
using UnityEngine;
using System;

public class DecideScoreUI : MonoBehaviour {

    [SerializeField]
    private float countToDelay;

    [SerializeField]
    private GameObject hiScoreObj;
    [SerializeField]
    private GameObject normalScoreObj;

    CountToValue countToScore;

	void OnEnable () {

        if (hiScoreObj) hiScoreObj.SetActive(false);
        if (normalScoreObj) normalScoreObj.SetActive(false);

        if (hiScoreObj) {
            if (LevelManager.Instance.results.isHiScore) {
                hiScoreObj.SetActive(true);
                // The serialized delay is overwritten: a high score counts after 1 s, a normal
                // score at once.
                countToDelay = 1f;
                countToScore = hiScoreObj.GetComponent<CountToValue>();
            }
        }
        if (normalScoreObj)
        {
            if (!LevelManager.Instance.results.isHiScore)
            {
                countToDelay = 0f;
                normalScoreObj.SetActive(true);
                countToScore = normalScoreObj.GetComponent<CountToValue>();
            }
        }

        // When neither object is assigned, countToScore still holds the component from an earlier
        // enable, so the active check is what keeps counting off an object that is no longer
        // shown.
        if (countToScore != null && countToScore.gameObject.activeInHierarchy) {

            Func<int, string> formatter = null;
            if (CachedComponents.Instance.playerTrackingInfo.mainMission.missionType == MissionType.Distance)
            {
                formatter = Custom.ToDistanceScore;
                countToScore.StartCounting(LevelManager.Instance.GetLevelScore(), countToDelay, formatter);
            }
        }


	}
}

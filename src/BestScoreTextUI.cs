/*
 * Shows the stored best score of the current track for one score type. Awake fills the label with
 * a zero placeholder in that type's format, and Start replaces it with the formatted best score
 * when a record exists.
 */
using UnityEngine;

public class BestScoreTextUI : MonoBehaviour {

    [SerializeField]
    private ScoreType scoreType;

    private UILabel label;

    private long localBest;
    private long bestScore;

    string bestTxt = string.Empty;

    void Awake()
    {
        label = GetComponent<UILabel>();

        if (scoreType == ScoreType.TimeTrial)
        {
            emptyStr = "00'00.000";
        }
        else
        {
            emptyStr = "0";
        }

        label.text = emptyStr;
    }

    /// <summary>
    /// These initializers run before Awake, which then overwrites emptyStr to match the score type.
    /// </summary>
    string emptyStr = "00'00.000";
    string space = " ";

	void Start () {

        localBest = GameManager.Instance.GetCurrentTrackHiScore(scoreType);
        // Zero or a negative value counts as no record, so the placeholder stays.
        if (localBest > 0)
        {
            label.text = bestTxt + Custom.ToScoreFormat(scoreType,localBest) ;
        }
        else
        {
            label.text = bestTxt + emptyStr;
        }
    }
}

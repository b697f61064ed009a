/*
 * Drives the drift HUD every frame from LevelManager flags and the player's tracking info. While a
 * drift is about to complete, the countdown fill drains; on completion the panel picks a prize
 * title by comparing hits against the outstanding, excellent and perfect limits, then plays the
 * point pop effect. The current points fade in while hits is positive and turn into the crash text
 * on failure. The panel fades out once hits falls to zero.
 */
using UnityEngine;

public class DriftPanelUI : MonoBehaviour
{
    [SerializeField]
    private UILabel currentDriftPoints;
    [SerializeField]
    private UILabel currentDriftPoints2;
    [SerializeField]
    private UILabel totalDriftPoints;
    [SerializeField]
    private UISprite driftCounterFill;
    [SerializeField]
    private UILabel driftTitle;
    [SerializeField]
    private UISprite bg;

    private UIWidget panel;
    private float hits;
    private float fillSpeed = .8f;

    [SerializeField]
    private Color32 prizeColor = new Color32(253, 39, 255, 255);

    private string hideFunc = "Hide";
    private Vector3 effectScale = new Vector3(2.8f, 2.8f, 2.8f);

    void Awake()
    {
        panel = GetComponent<UIWidget>();
        driftCounterFill.fillAmount = 1f;
        ResetEffects();
    }

    void LateUpdate()
    {
        if (LevelManager.Instance.driftWillCompleted)
        {
            // At a fillSpeed of 0.8, a full bar empties in 1.25 seconds.
            driftCounterFill.fillAmount = Mathf.MoveTowards(driftCounterFill.fillAmount, 0f, Time.deltaTime * fillSpeed);
        }
        else
        {
            driftCounterFill.fillAmount = 1f;
        }

        // hits still holds last frame's value here, because it is refreshed further down, so the
        // prize limits are checked against the count from before this frame.
        if (LevelManager.Instance.driftCompleted)
        {
            if (hits >= GameManager.Instance.outstandingLimit)
            {
                PrizeEffector("OUTSTANDING");
            }
            else if (hits >= GameManager.Instance.excelentLimit)
            {
                PrizeEffector("EXCELLENT");
            }
            else if (hits >= GameManager.Instance.perfectLimit)
            {
                PrizeEffector("PERFECT");
            }

            DoPointEffect();
        }

        hits = CachedComponents.Instance.playerTrackingInfo.hits;

        totalDriftPoints.text = Custom.ToString(CachedComponents.Instance.playerTrackingInfo.GetDriftScore());

        if (hits > 0)
        {
            CancelInvoke(hideFunc);
            if (!LevelManager.Instance.driftCompleted)
            {
                ResetEffects();
            }
            panel.alpha = Mathf.Lerp(panel.alpha, 1f, Time.deltaTime * 15f);
            currentDriftPoints2.text = currentDriftPoints.text = Custom.ToCurrency(hits);

            if(LevelManager.Instance.driftFailed)
            {
                currentDriftPoints2.text = currentDriftPoints.text = Custom.GetLocalizeStr("crash_text");
                Hide();
            }
        }
        else
        {
            // The Invoke is queued again every frame while hits is zero and cancelled whenever
            // hits is positive. Hide moves alpha only one lerp step per call, so the fade advances
            // as the queued calls keep firing.
            Invoke(hideFunc, 1f);
        }
    }

    void Hide()
    {
        panel.alpha = Mathf.Lerp(panel.alpha, 0f, Time.deltaTime * 5f);
    }

    void ResetEffects()
    {
        currentDriftPoints.gameObject.transform.localScale = Vector3.one;
        currentDriftPoints.alpha = 1f;
        driftTitle.text = Custom.GetLocalizeStr("DRIFT");
        bg.color = Color.white;
    }

    void DoPointEffect()
    {
        TweenScale.Begin(currentDriftPoints.gameObject, .2f, effectScale);
        TweenAlpha.Begin(currentDriftPoints.gameObject, .3f, 0f, 0f).delay = 0.15f;
        AudioController.Instance.DriftEarned(true);
    }

    void PrizeEffector(string prizeTitle)
    {
        TweenColor.Begin(bg.gameObject, .1f, prizeColor);
        driftTitle.text = Custom.GetLocalizeStr(prizeTitle);
        AudioController.Instance.Prize(true);
    }
}

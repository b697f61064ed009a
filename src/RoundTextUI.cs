/*
 * Shows the localized current-round text on enable, through a TweenSetter when one is present and
 * straight on the label otherwise.
 */
using UnityEngine;

public class RoundTextUI : MonoBehaviour {

    TweenSetter setter;
    private UILabel label;

	// Use this for initialization
	void Awake () {

        setter = GetComponent<TweenSetter>();
        // The label is fetched only when there is no setter, so the setter path never uses it.
        if (!setter)
        {
            label = GetComponent<UILabel>();
        }
        
	}

    void OnEnable()
    {
        string roundStr = CachedComponents.Instance.playerTrackingInfo.GetCurrentRound();
        if (setter)
        {
            setter.SetText(Custom.GetLocalizeStr("round_text", roundStr), 0);
        }
        else if (label)
        {
            label.text = Custom.GetLocalizeStr("round_text", roundStr);
        }
    }
}

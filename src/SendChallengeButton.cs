/*
 * Sends the challenge through the parent friend list on click, disabling the button and showing a
 * wait text for 1.5 s before restoring the label text captured in Awake.
 */
using UnityEngine;

public class SendChallengeButton : MonoBehaviour {

    UIButton button;
    UILabel label;
    string orgText;

    void Awake()
    {
        button = GetComponent<UIButton>();
        label = GetComponentInChildren<UILabel>();
        orgText = label.text;
    }

    void OnClick()
    {
        // Cancelling first restarts the 1.5 s window when clicks repeat.
        CancelInvoke("Open");
        button.isEnabled = false;
        label.text = Custom.GetLocalizeStr("Please wait", string.Empty);
        GetComponentInParent<ChallengeFriendList>().SendChallenge();
        Invoke("Open", 1.5f);
    }

    void Open()
    {
        button.isEnabled = true;
        label.text = orgText;
    }
}

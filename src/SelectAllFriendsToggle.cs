/*
 * A toggle, checked by default, that tells the parent friend list to select or clear all friends
 * whenever its value changes.
 */
using UnityEngine;

public class SelectAllFriendsToggle : MonoBehaviour {

    ChallengeFriendList parent;
    UIToggle toggle;

	// Use this for initialization
	void Awake () {
        parent = GetComponentInParent<ChallengeFriendList>();
        toggle = GetComponent<UIToggle>();
        toggle.value = true;
	}

    void OnEnable()
    {
        // Awake sets the value before this handler is added, so the default check does not call
        // SelectAll.
        EventDelegate.Add(toggle.onChange, OnToggleChange);
    }

    void OnDisable()
    {
        EventDelegate.Remove(toggle.onChange, OnToggleChange);
    }

    void OnToggleChange()
    {
        if (parent)
        {
            parent.SelectAll(toggle.value);
        }
    }
}

using UnityEngine;

public class SelectChallengeFriendToggle : MonoBehaviour {

	public string friendId;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

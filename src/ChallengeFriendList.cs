using UnityEngine;

/// <summary>
/// The friends the player can challenge: one SelectChallengeFriendToggle with a UIToggle each.
/// </summary>
public class ChallengeFriendList : MonoBehaviour
{
    public void SelectAll(bool selected)
    {
        foreach (SelectChallengeFriendToggle friend in GetComponentsInChildren<SelectChallengeFriendToggle>())
        {
            friend.GetComponent<UIToggle>().value = selected;
        }
    }

    /// <summary>
    /// Sends the player's level score as a challenge to every selected friend.
    /// </summary>
    public void SendChallenge()
    {
        long score = LevelManager.Instance.GetLevelScore();
        foreach (SelectChallengeFriendToggle friend in GetComponentsInChildren<SelectChallengeFriendToggle>())
        {
            if (friend.GetComponent<UIToggle>().value)
            {
                ChallengeServer.Send(friend.friendId, Social.localUser.id, score);
            }
        }
    }
}

/*
 * Shows an achievement banner: UnlockAchievement copies the achievement's title and description
 * into the two labels, activates this object and calls
 * AudioController.Instance.AchievementUnlocked; Hide deactivates it again.
 */
using UnityEngine;

public class TopMsgUI : MonoBehaviour
{
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UILabel description;

    public void UnlockAchievement(Achievement achievement)
    {
        title.text = achievement.title;
        description.text = achievement.description;
        gameObject.SetActive(true);
        AudioController.Instance.AchievementUnlocked();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

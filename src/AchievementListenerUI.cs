/*
 * Queues completed achievements and shows them one at a time on a top message panel. Start
 * subscribes OnAchievementCompleted, which stores each achievement id once, but only while
 * completedUI is set. Start also launches an endless coroutine that drains the queue. Each entry
 * is shown for three real-time seconds, followed by a one second gap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementListenerUI : MonoBehaviour {

    [SerializeField]
    private TopMsgUI completedUI;

    private Dictionary<string, Achievement> wons = new Dictionary<string, Achievement>();

    void Start()
    {
        // Removing before adding keeps a second Start from registering the handler twice.
        Delegates.OnAchievementCompleted -= OnAchievementCompleted;
        Delegates.OnAchievementCompleted += OnAchievementCompleted;

        StartCoroutine(CheckCompleted());
    }

    void OnAchievementCompleted(Achievement ach)
    {
        if (completedUI != null && !wons.ContainsKey(ach.achievementId))
        {
            wons.Add(ach.achievementId, ach);
        }
    }

    private IEnumerator CheckCompleted()
    {
        while (true)
        {
            // The loop iterates a copy because the handler can add to wons while the coroutine
            // waits between entries.
            Dictionary<string, Achievement> temp = new Dictionary<string, Achievement>(wons);
            
            foreach (KeyValuePair<string, Achievement> entry in temp)
            {
                try {
                    wons.Remove(entry.Key);
                }
                catch {}

                completedUI.UnlockAchievement(entry.Value);
                yield return StartCoroutine(Yielders.WaitForRealSeconds(3f));
                completedUI.Hide();
                yield return StartCoroutine(Yielders.WaitForRealSeconds(1f));   
            }

            yield return null;
        }
    }
}

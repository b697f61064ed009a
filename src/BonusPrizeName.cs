/*
 * Picks a title for the bonus score of the last level results. The first prize whose limit is at
 * or above the score wins, so the prizes must be ordered from the smallest limit up, as the header
 * asks.
 */
using UnityEngine;
using System;

public class BonusPrizeName : MonoBehaviour {

    UILabel m_label;
    UILabel label
    {
        get
        {
            if (m_label == null)
            {
                m_label = GetComponent<UILabel>();
            }
            return m_label;
        }
    }

    [Serializable]
    class BonusPrize
    {
        public string title;
        public int limit;
    }

    [SerializeField]
    [Header("--- KUCUK LiMiTTEN BASLAYARAK ---")]
    BonusPrize[] prizes = new BonusPrize[5];

    void OnEnable()
    {
        bool found = false;

        foreach (BonusPrize b in prizes)
        {
            // With limits 100, 300 and 500, a score of 250 fails 100 and stops at 300.
            if (LevelManager.Instance.results.bonusScore <= b.limit)
            {
                found = true;
                label.text = b.title;
                break;
            }
        }

        // Scores above every limit get the last (top) prize's title.
        if (!found)
        {
            label.text = prizes[prizes.Length - 1].title;
        }
    }
}

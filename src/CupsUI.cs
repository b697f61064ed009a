/*
 * Fills the results screen's cup slots from the level's won cups each time the panel is enabled.
 * Slots are fixed by order: index 0 is gold, 1 is silver and 2 is bronze. Each slot starts hidden
 * with a count of 0 and is shown if that cup type was won. The UIGrid is then asked to reposition
 * so the visible slots close up.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupsUI : MonoBehaviour {

    private UIGrid grid;

    [System.Serializable]
    private class Cup
    {
        public UILabel count;
        public GameObject obj;
    }

    [SerializeField]
    private Cup[] cups = new Cup[3];

    void Awake()
    {
        grid = GetComponent<UIGrid>();
    }

    void OnEnable()
    {
        if (cups == null || cups.Length == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        foreach (Cup cup in cups)
        {
            cup.obj.SetActive(false);
            cup.count.text = string.Format("{0}", 0);
        }

        List<CupType> wonCups = LevelManager.Instance.results.cups;
        if (wonCups.Count > 0)
        {
            if (wonCups.Contains(CupType.Gold))
            {
                cups[0].obj.SetActive(true);
                // FindCount counts occurrences, so a won list of Gold, Gold, Bronze shows 2 on the
                // gold slot and 1 on bronze.
                cups[0].count.text = FindCount(wonCups, CupType.Gold);
            }

            if (wonCups.Contains(CupType.Silver))
            {
                cups[1].obj.SetActive(true);
                cups[1].count.text = FindCount(wonCups, CupType.Silver);
            }

            if (wonCups.Contains(CupType.Bronz))
            {
                cups[2].obj.SetActive(true);
                cups[2].count.text = FindCount(wonCups, CupType.Bronz);
            }
        }
        
        grid.repositionNow = true;
    }

    string FindCount(List<CupType> wonCups, CupType cupType) 
    {
        int count = 0;

        foreach(CupType cup in wonCups)
        {
            if (cup == cupType)
            {
                count++;
            }
        }

        return string.Format("{0}", count);
    }

}

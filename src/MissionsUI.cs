/*
 * Builds one row per player mission under this object, then lays out this grid and the nearest
 * ancestor grid. Setup runs once in Awake, and the component disables itself when player info is
 * missing or the game has no target score.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsUI : MonoBehaviour {

    [SerializeField]
    private GameObject missionRowPrefab;

    void Awake()
    {

        TrackingCarInfo info = LevelManager.Instance.playerInfo;

        if (info == null)
        {
            // Disabling here and then checking enabled also skips setup when the component starts
            // out disabled.
            enabled = false;
        }

        if (!enabled)
        {
            return;
        }


        if (!GameManager.Instance.hasTargetScore)
        {
            enabled = false;
            return;
        }

        UIGrid grid = GetComponent<UIGrid>();
        // GetComponentInParent checks the object it is called on first, so the search starts at the parent.
        UIGrid parentGrid = transform.parent.GetComponentInParent<UIGrid>();
        Transform target = transform;

        SortedDictionary<MissionType, List<PlayerMission>> missionsByType = 
            new SortedDictionary<MissionType, List<PlayerMission>>();

        // Rows are created in the order of the player's mission array.
        for (int i = 0; i < info.playerMissions.Length; i++) {

            GameObject row = Custom.CreateObject(missionRowPrefab, target);

            if (missionsByType.ContainsKey(info.playerMissions[i].missionType))
            {
                missionsByType[info.playerMissions[i].missionType].Add(info.playerMissions[i]);
            }
            else
            {
                missionsByType.Add(info.playerMissions[i].missionType, 
                    new List<PlayerMission>(){info.playerMissions[i]});
            }

            // Each row receives its mission and that mission's index in the player's array.
            row.GetComponent<MissionNode>().Set(info.playerMissions[i],i);
        }

        // Both grids are repositioned only after every row exists, so one layout pass covers all
        // rows.
        grid.Reposition();
        parentGrid.Reposition();
    }
    
}

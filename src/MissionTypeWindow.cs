using System;
using UnityEngine;

[Serializable]
public class ResultWindow
{
    public MissionType missionType;
    public GameObject window;
}

[Serializable]
public class AllWindows
{
    public ResultWindow[] resultWindows;
}

public class MissionTypeWindow : MonoBehaviour {
    
    public AllWindows windows;

    private GameObject win;

    void OnEnable()
    {
        win = null;
        // Shows the window for mainMissionType and hides the others. win is kept, for this enable,
        // so a later entry using the same object does not switch it off.
        for (int i = 0; i < windows.resultWindows.Length; i++ )
        {
            if(LevelManager.Instance.mainMissionType == windows.resultWindows[i].missionType)
            {
                windows.resultWindows[i].window.SetActive(true);
                win = windows.resultWindows[i].window; 
            }
            else if(win != windows.resultWindows[i].window)
            {
                windows.resultWindows[i].window.SetActive(false);
            }
        }
    }
}

/*
 * Shows the window configured for the current game mode type and hides the others on each enable.
 * win remembers the matched object, so a later entry sharing that object does not switch it back
 * off.
 */
using System;
using UnityEngine;

[Serializable]
public class ModeWindow
{
    [TypeReferences.ClassExtends(typeof(Mode))]
    public TypeReferences.ClassTypeReference mode;
    public GameObject window;
}

[Serializable]
public class AllModeWindows
{
    public ModeWindow[] modeWindows;
}

public class ModeTypeWindow : MonoBehaviour
{

    public AllModeWindows windows;

    private GameObject win;

    void OnEnable()
    {
        win = null;
        for (int i = 0; i < windows.modeWindows.Length; i++)
        {
            if (GameManager.Instance.currentGameMode == windows.modeWindows[i].mode.Type)
            {
                windows.modeWindows[i].window.SetActive(true);
                win = windows.modeWindows[i].window;
            }
            else if (win != windows.modeWindows[i].window)
            {
                windows.modeWindows[i].window.SetActive(false);
            }
        }
    }
}

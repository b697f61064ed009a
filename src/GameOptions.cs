/*
 * Player settings; sound, music and UI sound on, volume 1.
 */
using System;

[Serializable]
public class GameOptions
{
    public bool soundFx = true;
    public bool music = true;
    public bool uiSound = true;
    public float volume = 1f;
    public int currentCamInd;
}

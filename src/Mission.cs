/*
 * A level mission's type and the target value shown for it.
 */
using System;

[Serializable]
public class Mission
{
    public MissionType missionType;
    public float visualTargetScore;
}

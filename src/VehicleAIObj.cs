/*
 * ScriptableObject asset holding an overtake flag and the AI car's own settings.
 */
using UnityEngine;

public class VehicleAIObj : ScriptableObject
{
    public bool isOvertake;
    public VehicleAISelf self = new VehicleAISelf();
}

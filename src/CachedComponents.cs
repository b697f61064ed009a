/*
 * LevelManager.playerInfo reads playerTrackingInfo through the last-awakened Instance.
 */
using UnityEngine;

public class CachedComponents : MonoBehaviour
{
    public static CachedComponents Instance;

    public TrackingCarInfo playerTrackingInfo;

    void Awake()
    {
        Instance = this;
    }
}

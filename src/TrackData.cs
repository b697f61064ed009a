/*
 * Serializable track settings: a soundtrack clip and its music volume, which defaults to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackData
{
    public float musicVolume = 1f;
    public AudioClip soundtrack;
}

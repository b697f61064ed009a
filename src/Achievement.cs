/*
 * Serializable record of one achievement: ids, texts and completed flag.
 */
using System;

[Serializable]
public class Achievement
{
    public string achievementId;
    public string androidId;
    public string title;
    public string description;
    public string unachievedDescription;
    public bool completed;
}

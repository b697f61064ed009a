/*
 * One results row: Strings key, formatted score text and points.
 */
using System;

[Serializable]
public class ResultNode
{
    public string localizeKey;
    public string score;
    public int pts;
}

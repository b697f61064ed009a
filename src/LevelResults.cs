/*
 * Results of a level: cups, result rows and point totals. Example sets totalPts to the rows' sum,
 * 1250 + 700.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelResults
{
    public bool wonCup;
    public bool isHiScore;
    public List<CupType> cups = new List<CupType>();
    public List<ResultNode> nodes = new List<ResultNode>();
    public int totalPts;
    public int totalBonusPts;
    public int totalMoney;
    public int bonusScore;
    public int positionScore;
}

/*
 * Formats numbers, ranks, times and distances as display text, and the score formatters build on
 * one another. For example, ToPosScore calls ToPts, which calls ToCurrency. All formatting uses
 * the invariant culture. The remaining helpers look up English strings, copy objects under a
 * parent, empty a parent's children and search a hierarchy by name.
 */
using System.Globalization;
using UnityEngine;

public static class Custom
{
    public enum DebugType
    {
        None,
        GameServices
    }

    /// <summary>
    /// The invariant culture keeps output the same on any device locale: "N0" gives 1250 as
    /// "1,250".
    /// </summary>
    private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public static string ToString(float value)
    {
        // Mathf.RoundToInt sends exact halves to the even integer, so 2.5 becomes "2".
        return Mathf.RoundToInt(value).ToString(inv);
    }

    public static string ToCurrency(int value)
    {
        return value.ToString("N0", inv);
    }

    public static string ToCurrency(float value)
    {
        return ToCurrency(Mathf.RoundToInt(value));
    }

    public static string ToPts(int pts)
    {
        return ToCurrency(pts) + " pts";
    }

    public static string ToRank(float value)
    {
        int rank = Mathf.RoundToInt(value);
        string suffix = "th";
        // The endings 11, 12 and 13 keep "th", so 112 gives 112 % 100 = 12 and "112th", while 22
        // gives "22nd".
        if (rank % 100 < 11 || rank % 100 > 13)
        {
            switch (rank % 10)
            {
                case 1: suffix = "st"; break;
                case 2: suffix = "nd"; break;
                case 3: suffix = "rd"; break;
            }
        }
        return rank.ToString(inv) + suffix;
    }

    // The points earned for the race position, e.g. "+1,250 pts".
    public static string ToPosScore(int score)
    {
        return "+" + ToPts(score);
    }

    public static string Time2String(float seconds)
    {
        // 83.4567 s becomes 83457 ms, which splits into 1 minute, 23 seconds and 457 ms:
        // "01'23.457".
        int ms = Mathf.RoundToInt(seconds * 1000f);
        return string.Format(inv, "{0:00}'{1:00}.{2:000}", ms / 60000, ms / 1000 % 60, ms % 1000);
    }

    // withUnit adds the unit to a Distance score ("1,250 m"); TimeTrial scores are milliseconds.
    public static string ToScoreFormat(ScoreType type, long score, bool withUnit = false)
    {
        switch (type)
        {
            case ScoreType.TimeTrial:
                return Time2String(score / 1000f);
            case ScoreType.Distance:
                return withUnit ? ToDistanceScore((int)score) : ToCurrency((int)score);
            default:
                return ToCurrency((int)score);
        }
    }

    public static string ToDistanceScore(int meters)
    {
        return ToCurrency(meters) + " m";
    }

    // Under 1 km in whole meters ("650 m"), otherwise in km ("1.25 km").
    public static string ToDistanceFormat2(float meters)
    {
        // The check uses the unrounded value, so 999.6 rounds to "1,000 m" rather than switching
        // to km.
        if (meters < 1000f)
        {
            return ToDistanceScore(Mathf.RoundToInt(meters));
        }
        return (meters / 1000f).ToString("0.00", inv) + " km";
    }

    public static string GetLocalizeStr(string key, string arg = "")
    {
        string text;
        if (!Strings.English.TryGetValue(key, out text))
        {
            // A missing key shows the key itself. Only the "{0}" placeholder is replaced.
            return key;
        }
        return text.Replace("{0}", arg);
    }

    public static GameObject CreateObject(GameObject prefab, Transform parent)
    {
        GameObject copy = Object.Instantiate(prefab);
        copy.transform.SetParent(parent, false);
        return copy;
    }

    public static void ClearNodes(Transform parent)
    {
        // Runs backwards and detaches each child first, because Destroy is deferred; detaching
        // makes childCount drop at once.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    // Depth first; inactive branches are skipped unless includeInactive.
    public static Transform SearchHierarchyForBone(Transform current, string name, bool includeInactive)
    {
        for (int i = 0; i < current.childCount; i++)
        {
            Transform child = current.GetChild(i);
            // Skipping an inactive child also skips its whole subtree.
            if (!includeInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            if (child.name == name)
            {
                return child;
            }
            Transform found = SearchHierarchyForBone(child, name, includeInactive);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static void DebugLog(string msg, DebugType type)
    {
        Debug.Log("[" + type + "] " + msg);
    }
}

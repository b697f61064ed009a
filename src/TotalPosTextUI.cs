/*
 * Each frame writes the total racer count, the AI count plus one, as a slash suffix, such as /6
 * for five AI.
 */
using UnityEngine;

public class TotalPosTextUI : MonoBehaviour {

    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void Update()
    {
        int currentAI = AIManager.Instance.toplamAISayisi + 1;
        if (currentAI == 0)
        {
            label.text = "-";
        }
        else
        {
            label.text = "/" + Custom.ToString(currentAI);
        }
    }
}

/*
 * Animates a label when a bonus value arrives. BonusPlus starts a coroutine that plays a sound,
 * scales the object up to 1.45, swaps the text after 0.1 s and scales back; each enable resets the
 * label to 0.
 */
using UnityEngine;
using System.Collections;

public class BonusScoreTextUI : MonoBehaviour {

    GameObject m_obj;
    PlayUISound m_sound;

    UILabel m_label;

    Vector3 bigPts = new Vector3(1.45f, 1.45f, 1f);

    PlayUISound sound
    {
        get
        {
            if (m_sound == null)
            {
                m_sound = GetComponent<PlayUISound>();
            }
            return m_sound;
        }
    }

    GameObject obj
    {
        get
        {
            if (m_obj == null)
            {
                m_obj = gameObject;
            }
            return m_obj;
        }
    }

    UILabel label
    {
        get
        {
            if (m_label == null)
            {
                m_label = GetComponent<UILabel>();
            }
            return m_label;
        }
    }

    void OnEnable()
    {
        label.text = string.Format("{0}", 0);
    }

    public void BonusPlus(int bonus)
    {
        // Coroutines can't start on an inactive object, so a value sent while hidden is dropped
        // and the label keeps its old text.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DoEffect(bonus));
        }
    }

    IEnumerator DoEffect(int bonus)
    {
        sound.PlayIfCan();
        TweenScale.Begin(obj, 0.1f, bigPts);
        yield return Yielders.Get(0.1f);
        // The text changes while the object is at its largest scale.
        label.text = string.Format("{0}", bonus);
        TweenScale.Begin(obj, 0.1f, Vector3.one);
    }
}

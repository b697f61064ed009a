/*
 * Shows an overtake popup with points and a combo multiplier. FadeIn fades the widget in and runs
 * DoEffect, which enlarges the points and squashes the combo label, then after 0.15 seconds writes
 * the new combo and scales both back. fadeInProcess marks that animation as running: a FadeOut
 * arriving meanwhile only cancels a pending deactivate and leaves the popup up. Later FadeOut
 * calls fade out over 0.1 seconds and deactivate after 0.2. A zero combo or zero points
 * deactivates the popup at once.
 */
using UnityEngine;
using System.Collections;

public class OvertakedWindow : MonoBehaviour {

	[SerializeField]
	private UILabel ptsLabel;
	[SerializeField]
	private UILabel comboLabel;

	private Transform m_transform;
	private GameObject ptsObj;
	private GameObject comboObj;
	private GameObject widgetOb;
	private UIWidget widget;

	private int prevComboCount;
	private int currentComboCount;
	private int currentPts;

	private const string deactivateFunc = "Deactivate";
	private Vector3 bigPts = new Vector3(1.45f, 1.45f, 1f);
	private Vector3 smallCombo = new Vector3(1f, 0f, 1f);

	private bool fadeInProcess;

	void Reset()
	{
		prevComboCount = 0;
		currentComboCount = 0;
		currentPts = 0;
	}
	
	void Awake()
	{
		m_transform = transform;
		ptsObj = ptsLabel.gameObject;
		comboObj = comboLabel.gameObject;
		widget = GetComponent<UIWidget>();
		widget.alpha = 0f;
		widgetOb = gameObject;
		Reset();
	}

	void OnEnable()
	{
		fadeInProcess = true;
		Reset();
		widget.alpha = 0f;
		ptsLabel.text = string.Empty;
		comboLabel.text = string.Format("{0}x", currentComboCount);
	}

	public void FadeIn(int comboCount, int pts)
	{
		if(comboCount == 0 || pts == 0)
		{
			Deactivate();
			return;
		}

		CancelInvoke(deactivateFunc);

		fadeInProcess = true;

		TweenAlpha.Begin(widgetOb, 0.3f, 1f, 0f);

		currentComboCount = comboCount;
		currentPts = pts;
		try {
			// The effect is started only while the object is active in the hierarchy, since an
			// inactive object cannot run coroutines.
			if(gameObject.activeInHierarchy)
				StartCoroutine(DoEffect());
		} catch {
		}
	}

	IEnumerator DoEffect()
	{
		ptsLabel.text = string.Format("{0}", currentPts);
		TweenScale.Begin(ptsObj, 0.15f, bigPts);
		TweenScale.Begin(comboObj, 0.2f, smallCombo);
		yield return Yielders.Get(0.15f);
		comboLabel.text = string.Format("{0}x", currentComboCount);
		TweenScale.Begin(comboObj, 0.15f, Vector3.one);
		TweenScale.Begin(ptsObj, 0.15f, Vector3.one);
		fadeInProcess = false;
	}

	public void FadeOut()
	{
		if(currentComboCount == 0 || currentPts == 0)
		{
			Deactivate();
			return;
		}

		if(fadeInProcess)
		{
			CancelInvoke(deactivateFunc);
			return;
		}

		fadeInProcess = false;
		TweenAlpha.Begin(widgetOb, 0.1f, 0f, 0f);
		Invoke(deactivateFunc, 0.2f);
	}

	void Deactivate()
	{
		fadeInProcess = false;
		gameObject.SetActive(false);
		Reset();
	}

	public void WillFinished()
	{
		if(currentComboCount == 0 || currentPts == 0)
		{
			Deactivate();
			return;
		}

		// Dims to half alpha over 1.5 seconds rather than hiding.
		TweenAlpha.Begin(widgetOb, 1.5f, 0.5f, 0f);
	}
}

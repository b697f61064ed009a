/*
 * Runs the pause overlay. Each enable hides all three panels, zeroes alpha, opens the pause panel
 * (through its MenuTree when one is present) and fades the overlay in over 0.5 seconds.
 * TapToPlayClicked fades it out over 0.3 seconds, then deactivates and resets it.
 */
using UnityEngine;

public class OnPauseUI : MonoBehaviour
{
    [SerializeField]
    private GameObject pausePanel;

    [SerializeField]
    private GameObject tapToPlayPanel;

    [SerializeField]
    private GameObject optionsPanel;

    private MenuTree pauseTree;

    void Awake()
    {
    	pauseTree = pausePanel.GetComponent<MenuTree>();
    }

    void OnEnable()
    {
        // Cancels a pending Disable from an earlier tap, so reopening within 0.3 seconds is not
        // switched off.
        CancelInvoke("Disable");
        Reset();
    	if(pauseTree)
		{
			pauseTree.Open(true, null);
		}
		else
		{
        	pausePanel.SetActive(true);
        }
        tapToPlayPanel.SetActive(false);
        optionsPanel.SetActive(false);
        TweenAlpha.Begin(gameObject, 0.5f, 1f, 0f);
    }

    public void TapToPlayClicked()
    {
        tapToPlayPanel.SetActive(false);
        TweenAlpha.Begin(gameObject, 0.3f, 0f, 0f);
        Invoke("Disable", 0.3f);
    }

    void Reset()
    {
        pausePanel.SetActive(false);
        tapToPlayPanel.SetActive(false);
        optionsPanel.SetActive(false);
        GetComponent<UIPanel>().alpha = 0f;
    }

    void Disable()
    {
        gameObject.SetActive(false);
        Reset();
    }
}

/*
 * On click, a lost challenged game opens the purchase window instead of retrying. Otherwise, while
 * enabled, it shows the loading overlay if a listener is set and reloads the game.
 */
using UnityEngine;

public class TryAgainButton : MonoBehaviour {

    [SerializeField]
    private GameObject purchaseWindow;

    void OnEnable()
    {
        purchaseWindow.SetActive(false);
    }

    void OnClick()
    {
        if(GameManager.Instance.currentGameMode.Equals(typeof(ChallengedMode))
            && GameManager.Instance.currentChallengedGame.isLoser())
        {
            purchaseWindow.SetActive(true);
            
        }
        else if (enabled)
        {
            if (Delegates.OnSomethingLoading != null)
            {
                Delegates.OnSomethingLoading(true, "LOADING", string.Empty, 1f, false, 5f);
            }
            GameManager.Instance.LoadGame(0.6f, true);
        }
    }
}

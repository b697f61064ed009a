/*
 * Shows one of two speed meters: the following meter when the camera follows the player, the fixed
 * one otherwise.
 */
using UnityEngine;

public class ChooseSpeedMeter : MonoBehaviour {

    [SerializeField]
    private GameObject fixedSpeedMeter;

    [SerializeField]
    private GameObject followingSpeedMeter;

    void OnEnable()
    {
        // Camera index 0 counts as following the player; the current state is applied once before
        // subscribing to later changes.
        OnCameraChanged(GameManager.Instance.options.currentCamInd == 0);
        Delegates.OnCameraChanged += OnCameraChanged;
    }

    void OnDisable()
    {
        Delegates.OnCameraChanged -= OnCameraChanged;
    }

    void OnCameraChanged(bool followPlayer)
    {
        if(followPlayer)
        {
            fixedSpeedMeter.SetActive(false);
            followingSpeedMeter.SetActive(true);
        }
        else
        {
            fixedSpeedMeter.SetActive(true);
            followingSpeedMeter.SetActive(false);
        }
    }
}

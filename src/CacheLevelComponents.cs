/*
 * On enable, briefly moves this component's camera to a set pose, with a far clip plane and the
 * listed objects switched on. After one second it restores the clip plane to orgFar, resets the
 * camera to its parent's origin and hides the objects again. The cached flag stops the pass from
 * repeating while the component stays enabled, and OnDisable clears it so the next enable runs the
 * pass again.
 */
using UnityEngine;
using System.Collections;

public class CacheLevelComponents : MonoBehaviour {

    [SerializeField]
    private Transform cachePosition;
    [SerializeField]
    private GameObject[] cacheObjects;

    [SerializeField]
    private float cacheFar = 10000f;

    [SerializeField]
    private float orgFar = 550f;

    [SerializeField]
    private bool cached;

    private Camera m_cam;
    private Camera cam
    {
        get
        {
            if (m_cam == null)
            {
                m_cam = GetComponent<Camera>();
            }
            return m_cam;
        }
    }

    void OnEnable()
    {
        if (cached || cachePosition == null)
        {
            return;
        }

        StartCoroutine(Cache());
    }

    void OnDisable()
    {
        cached = false;
    }

    IEnumerator Cache()
    {
        if (cacheObjects != null)
        {
            for (int i = 0; i < cacheObjects.Length; i++)
            {
                cacheObjects[i].SetActive(true);
            }
        }

        cam.farClipPlane = cacheFar;

        Transform camTransform = cam.transform;
        // Only local position and rotation are copied, not world ones.
        camTransform.localPosition = cachePosition.localPosition;
        camTransform.localRotation = cachePosition.localRotation;

        cached = true;

        yield return new WaitForSeconds(1f);

        cam.farClipPlane = orgFar;
        // The camera returns to its parent's origin with identity rotation, not to the pose it had
        // before Cache ran.
        camTransform.localPosition = Vector3.zero;
        camTransform.localRotation = Quaternion.identity;

        if (cacheObjects != null)
        {
            for (int i = 0; i < cacheObjects.Length; i++)
            {
                cacheObjects[i].SetActive(false);
            }
        }
    }
}

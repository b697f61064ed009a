using UnityEngine;

public class MenuTree : MonoBehaviour
{
    /// <summary>
    /// Shows (or hides) the menu. The sender is whoever opened it; the menu needs nothing from it.
    /// </summary>
    public void Open(bool show, object sender)
    {
        gameObject.SetActive(show);
    }
}

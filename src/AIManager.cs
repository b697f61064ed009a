using UnityEngine;

public class AIManager : MonoBehaviour
{
    public static AIManager Instance;

    // The number of AI cars in the race.
    public int toplamAISayisi;

    void Awake()
    {
        Instance = this;
    }
}

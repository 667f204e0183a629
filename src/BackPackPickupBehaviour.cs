using UnityEngine;

/// <summary>
/// Sits on the real backpack: the level ends when the player touches it.
/// </summary>
public class BackPackPickupBehaviour : MonoBehaviour {
    private static bool m_EndLevel = false;

    // The flag is static, so a newly loaded scene clears what the last game left in it.
    void Start () {
        m_EndLevel = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            m_EndLevel = true;
    }

    public static bool GetEndLevel()
    {
        return m_EndLevel;
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Any touch on this scene loads build index 1, the same scene the crash and win routines reload.
/// </summary>
public class GameStart : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            SceneManager.LoadScene(1);
        }
    }
}

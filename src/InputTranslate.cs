/*
 * Tracks whether the first touch is held: the flag is set when that touch begins, cleared when it
 * ends or is cancelled, and read through GetTouchDown.
 */
using UnityEngine;

public class InputTranslate : MonoBehaviour {
    private bool m_Touch = false;

    // Update is called once per frame
    void Update () {
        if(Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
                m_Touch = true;
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                m_Touch = false;
        }
    }

    public bool GetTouchDown()
    {
        return m_Touch;
    }
}

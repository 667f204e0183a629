/*
 * Moves the object in its local x/y plane with W, A, S and D at m_IdleSpeed units per second,
 * logging each held key every frame.
 */
using UnityEngine;

public class Mono_Movement : MonoBehaviour {
    public float m_IdleSpeed = 1f;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKey(KeyCode.A))
        {
            Debug.Log("A");
            // Held keys add up, so A with D cancels out, and W with A moves diagonally at full
            // speed on each axis.
            transform.Translate(-Time.deltaTime * m_IdleSpeed, 0, 0);
        }
        if(Input.GetKey(KeyCode.D))
        {
            Debug.Log("D");
            transform.Translate(Time.deltaTime * m_IdleSpeed, 0, 0);
        }
        if(Input.GetKey(KeyCode.W))
        {
            Debug.Log("W");
            transform.Translate(0, Time.deltaTime * m_IdleSpeed, 0);
        }
        if(Input.GetKey(KeyCode.S))
        {
            Debug.Log("S");
            transform.Translate(0, -Time.deltaTime * m_IdleSpeed, 0);
        }
    }
}

using UnityEngine;
using System.IO.Ports;
using System;

/// <summary>
/// Steers in the x-y plane toward where the camera looks; holding a touch with boost left moves at
/// the direction speed.
/// </summary>
public class MovementBehaviour : MonoBehaviour
{

    private GameObject m_DataManager; //The GameObject that holds input data from their respective inputs
    public float m_DirectionSpeed = 1f;
    public float m_IdleSpeed = 1f;
    private GameObject m_Camera; //Camera that is used to drive the directional vector for movement
    private Rigidbody m_Rigid;
    private bool m_IsTouchDown = false;

    private float m_DirModifier = 0; //Directional multiplyer based on how steep the camera's forward is

    // Use this for initialization
    void Start()
    {
        m_DataManager = GameObject.FindGameObjectWithTag("DataManager"); //Finds the manager
        m_Camera = GameObject.FindGameObjectWithTag("MainCamera"); //Find the camera
        m_Rigid = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        //Obtain input for touch:
        float boost = GetComponent<PlayerScript>().GetBoostAmount();
        m_IsTouchDown = m_DataManager.GetComponent<InputTranslate>().GetTouchDown();

        Vector3 dirVec = CalculateDirectionVector(); //Sets the vector for 3d movement

        // Boost is spent only while it is positive, but a single frame can take it slightly below
        // zero.
        if (m_IsTouchDown && boost > 0)
        {
            GetComponent<PlayerScript>().DecreaseBoostAmount();
            m_Rigid.velocity = dirVec * m_DirectionSpeed;
        }
        else
        {
            m_Rigid.velocity = dirVec * m_IdleSpeed * m_DirModifier; //Translates in normalized directional vector
        }
    }

    Vector3 CalculateDirectionVector()
    {
        Vector3 camVec = m_Camera.GetComponent<Camera>().transform.forward;
        // Looking straight down (z = -1) gives 0 and level (z = 0) gives 0; the value peaks at
        // about 1.41 just below level, where (z+1)*2 approaches 2. The % wraps any value at or
        // above 2 back to 0.
        m_DirModifier = Mathf.Sqrt(((camVec.z + 1) * 2) % 2);        //Get modifier for the directional vector
        // Flattening z keeps movement in the screen plane; a camera looking straight along z
        // normalizes to the zero vector.
        camVec.z = 0;
        camVec = Vector3.Normalize(camVec);
        return camVec;
    }
}

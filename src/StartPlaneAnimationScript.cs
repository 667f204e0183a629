/*
 * Plays the opening plane sequence on a clock. The plane drifts, turns and pitches in fixed time
 * windows, and after 11 s the animation backpack falls under gravity. From 14 s it waits for a
 * touch to start the fall. ItemManager and MovementBehaviour stay off until that touch.
 */
using UnityEngine;

public class StartPlaneAnimationScript : MonoBehaviour
{
    public float timeElapsed = 0;
    public bool startGame = false;
    public ItemManager EnableItemSpawner;
    public MovementBehaviour EnableMovement;
    public GameObject Jump;
    public GameObject EnableParticles;
    public GameObject BagPAckForAnim;
    public GameObject RealBagPack;


    private GameObject m_DataManager; //The GameObject that holds input data from their respective inputs

    private bool m_IsTouchDown = false;
    // Use this for initialization
    void Start()
    {
        m_DataManager = GameObject.FindGameObjectWithTag("DataManager"); //Finds the manager

        // They stay off until the jump, so no items spawn and MovementBehaviour doesn't move the
        // player during the intro.
        EnableItemSpawner.enabled = false;
        EnableMovement.enabled = false;

        EnableParticles.SetActive(false);
        Jump.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        timeElapsed += Time.deltaTime;

        // Windows are open at both ends with gaps between them; from 3 to 7 s the plane moves 12
        // units along local x at 3 units/s.
        if (timeElapsed > 3 && timeElapsed < 7)
        {
            Vector3 temp;
            temp.x = 1;
            temp.y = 0;
            temp.z = 0;
			temp = temp * Time.deltaTime * 3f;
            gameObject.transform.Translate(temp);
        }

        // Turns -27° per second about y, about -81° over the three seconds.
        if (timeElapsed > 8 && timeElapsed < 11)
        {
            Vector3 temp;
            temp.x = 0;
            temp.y = -3;
            temp.z = 0;
			temp = temp * Time.deltaTime * 9f;
            gameObject.transform.Rotate(temp);
        }

        if(timeElapsed > 11)
        {
            BagPAckForAnim.GetComponent<Rigidbody>().useGravity = true;
        }

        // Moves back along local -z at 1 unit/s while pitching -20° per second about x.
        if (timeElapsed > 12 && timeElapsed < 14)
        {
            Vector3 temp;
            temp.x = 0;
            temp.y = 0;
            temp.z = -1;
			temp = temp * Time.deltaTime * 1f;
            gameObject.transform.Translate(temp);

            Vector3 temp2;
            temp2.x = -4;
            temp2.y = 0;
            temp2.z = 0;
			temp2 = temp2 * Time.deltaTime * 5f;
            gameObject.transform.Rotate(temp2);
        }

        // From 14 s the prompt shows each frame until InputTranslate reports the first touch held;
        // startGame then stays true.
        if(timeElapsed > 14 && startGame == false)
        {
            RealBagPack.SetActive(true);
            Jump.SetActive(true);
            m_IsTouchDown = m_DataManager.GetComponent<InputTranslate>().GetTouchDown();
            if (m_IsTouchDown)
            {
                startGame = true;
                Jump.SetActive(false);
                EnableParticles.SetActive(true);
            }
        }

        // Runs every frame after the jump; the plane flies off along local -z at 30 units/s.
        if(startGame == true)
        {
            EnableItemSpawner.enabled = true;
            EnableMovement.enabled = true;

            Vector3 temp;
            temp.x = 0;
            temp.y = 0;
            temp.z = -10;
            temp = temp * Time.deltaTime * 3f;
            gameObject.transform.Translate(temp);
        }

        if(timeElapsed > 30f && startGame == true)
        {
            // The plane is destroyed at 30 s, or at the jump if that comes later.
            Destroy(gameObject);
        }
    }
}

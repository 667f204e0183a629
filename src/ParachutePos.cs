using UnityEngine;

/// <summary>
/// Keeps the parachute over the player in x and y at a fixed depth of 10.4.
/// </summary>
public class ParachutePos : MonoBehaviour {
    public GameObject player;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 newPos;
        newPos.x = player.transform.position.x;
        newPos.y = player.transform.position.y;
        newPos.z = 10.4f;
        gameObject.transform.position = newPos;
	}
}

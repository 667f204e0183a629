/*
 * Looks up the ItemManager by its tag when the scene starts; the per-frame update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

	private ItemManager itemManager;

    void Start ()
	{
        itemManager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
	}

	void Update ()
	{
	}
}

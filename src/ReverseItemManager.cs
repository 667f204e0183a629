/*
 * Drives the phase after a win. Outer debris spawns at z 10 and moves toward -z at 35 units/s, and
 * each piece is removed once its z reaches -100. The city is pushed the same way, scaled by the
 * square of the frame time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ReverseItemManager : MonoBehaviour
{
    public List<GameObject> debrisPrefabs;

    public GameObject city;

    private float outerDebrisSpawnTimer;
    public float outerDebrisSpawnRate = 10;

    private List<GameObject> outerItemList = new List<GameObject>();

    private Vector3 movementVelocity = Vector3.zero;

    /// <summary>
    /// Negative, so items and the city move toward -z; spawnDepth is negative too, so -spawnDepth
    /// places spawns at z 10.
    /// </summary>
    public float movementSpeed = -35f;
    public float spawnDepth = -10f;
    public float spawnRadius = 5f;
    public float outerSpawnRadius = 40;

    void Start()
    {
        // Start runs when this component is first enabled, which ItemManager does in Win, after
        // its own Start has created the object named "City".
        city = GameObject.Find("City");
    }

    // Update is called once per frame
    void Update()
    {
        outerDebrisSpawnTimer += Time.deltaTime;
        if (outerDebrisSpawnTimer >= 1 / outerDebrisSpawnRate)
        {
            SpawnOuterItem(debrisPrefabs[Random.Range(0, debrisPrefabs.Count)]);
            outerDebrisSpawnTimer = 0;
        }

        city.transform.Translate(new Vector3(0, 0, 1f).normalized * movementSpeed * Time.deltaTime * Time.deltaTime);

        for (int i = 0; i < outerItemList.Count; i += 1)
        {
            GameObject item = outerItemList[i];
            movementVelocity = new Vector3(movementVelocity.x, movementVelocity.y, movementSpeed);
            item.transform.Translate(movementVelocity * Time.deltaTime);
            if (item.transform.position.z <= -100f)
            {
                RemoveOuterItem(item);
            }
        }
    }

    public void RemoveOuterItem(GameObject item)
    {
        outerItemList.Remove(item);
        Destroy(item);
    }

    private void SpawnOuterItem(GameObject itemPrefab)
    {
        // Uses the same two-band layout as ItemManager's outer spawns: at least spawnRadius + 2
        // from the axis on x and y.
        float xRange1 = Random.Range(-outerSpawnRadius, -spawnRadius - 2);
        float xRange2 = Random.Range(spawnRadius + 2, outerSpawnRadius);
        float yRange1 = Random.Range(-outerSpawnRadius, -spawnRadius - 2);
        float yRange2 = Random.Range(spawnRadius + 2, outerSpawnRadius);

        float xRange;
        if (Random.Range(0, 2) == 0)
        {
            xRange = xRange1;
        }
        else
        {
            xRange = xRange2;
        }
        float yRange;
        if (Random.Range(0, 2) == 0)
        {
            yRange = yRange1;
        }
        else
        {
            yRange = yRange2;
        }

        Vector3 position = new Vector3(xRange, yRange, -spawnDepth);
        GameObject item = Instantiate(itemPrefab, position, Quaternion.identity) as GameObject;
        outerItemList.Add(item);
    }
}

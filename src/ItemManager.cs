/*
 * Runs the falling phase. Each frame it raises the fall speed, scales the speed-line particles and
 * the spawn depth and rates from that speed, spawns debris and pickups down the -z axis, moves
 * them toward +z and slides the city closer. PlayerScript's trigger handler calls RemoveItem and
 * DecreaseSpeed. Win clears all items, enables ReverseItemManager and reloads scene 1 after five
 * seconds. Once freeFallTime runs out, the city closes in until its z reaches -5; this sets
 * hasCrashed, shows deathCanvas and reloads scene 1 after two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ItemManager : MonoBehaviour
{
    public ReverseItemManager reverseItemManager;

    public List<GameObject> debrisPrefabs;
    public GameObject pickupPrefab;
    public GameObject cityPrefab;

    public GameObject speedStripesPrefab;
    public GameObject cloudParticles;
    /// <summary>
    /// Seconds of fall so far; it only counts while neither won nor crashed, and spawning stops
    /// once it reaches freeFallTime.
    /// </summary>
    public float freeFallTimer;
    public Canvas deathCanvas;

    /// <summary>
    /// Seconds since the last spawn of each kind; each resets to zero on a spawn, so at most one of
    /// each kind spawns per frame.
    /// </summary>
    private float debrisSpawnTimer;
    private float outerDebrisSpawnTimer;
    private float pickupSpawnTimer;

    /// <summary>
    /// Objects are moved every frame and leave these lists through RemoveItem or RemoveOuterItem as
    /// they are destroyed.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    private List<GameObject> outerItemList = new List<GameObject>();

    /// <summary>
    /// Shared scratch velocity; only its z is ever set, so x and y stay zero and items move
    /// straight along z.
    /// </summary>
    private Vector3 movementVelocity = Vector3.zero;

    private bool hasCrashed = false;
    private bool hasWon = false;

    public float freeFallTime = 30f;
    public float debrisSpawnRate = 2;
    public bool spawnOuterDebris = true;
    public float outerDebrisSpawnRate = 10;
    public float minimumDebrisSpawnRate = 2;
    public float maximumDebrisSpawnRate = 5;
    public float pickupSpawnRate = 5;
    public float minimumPickupSpawnRate = 5;
    public float maximumPickupSpawnRate = 10;
    public float movementSpeed = 10;
    public float movementSpeedIncrease = 1f;
    public float maximumMovementSpeed = 50;
    public float movementSpeedDecrease = 10;
    public float minimumMovementSpeed = 10;
    public float minimumParticleSize = 0.25f;
    public float maximumParticleSize = 1;
    public float minimumParticleRate = 50;
    public float maximumParticleRate = 100;
    public float minimumParticleSpeed = 4;
    public float maximumParticleSpeed = 25;
    public float spawnDepth = 25f;
    public float minimumSpawnDepth = 25;
    public float maximumSpawnDepth = 100;
    public float spawnRadius = 5f;
    public float outerSpawnRadius = 40;

    private ParticleSystem speedStripesParticles;

    private GameObject city;
    /// <summary>
    /// Start places the city at (0, 0, cityZ), and the crash check fires once it reaches z -5.
    /// </summary>
    public float cityZ = -100f;

    // Use this for initialization
    void Start()
    {
        // ReverseItemManager stays off through the fall and is only turned on by Win.
        reverseItemManager = GetComponent<ReverseItemManager>();
        reverseItemManager.enabled = false;
        speedStripesParticles = speedStripesPrefab.GetComponentInChildren<ParticleSystem>();
        // The name "City" lets ReverseItemManager find this object.
        city = Instantiate(cityPrefab, new Vector3(0, 0, cityZ), Quaternion.identity) as GameObject;
        city.name = "City";

        deathCanvas.gameObject.SetActive(false);
        hasWon = false;

        reverseItemManager.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing P ends the fall as a win at once.
        if (Input.GetKeyDown(KeyCode.P))
        {
            Win();
        }

        if (!hasCrashed)
        {
            if (!hasWon)
            {
                IncreaseSpeed();
                // Maps speed onto 0–1 for every min/max pair; at movementSpeed 30 with the default
                // 10–50 range it is 0.5, giving start size 0.625, 75 particles/s and start speed
                // 14.5.
                float speedPercent = (movementSpeed - minimumMovementSpeed) / (maximumMovementSpeed - minimumMovementSpeed);
                speedStripesParticles.startSize = minimumParticleSize + (maximumParticleSize - minimumParticleSize) * speedPercent;
                speedStripesParticles.emissionRate = minimumParticleRate + (maximumParticleRate - minimumParticleRate) * speedPercent;
                speedStripesParticles.startSpeed = minimumParticleSpeed + (maximumParticleSpeed - minimumParticleSpeed) * speedPercent;

                freeFallTimer += Time.deltaTime;
                if (freeFallTimer < freeFallTime)
                {
                    // At speedPercent 0.5 this gives spawnDepth 62.5, 3.5 debris and 7.5 pickups
                    // per second.
                    spawnDepth = minimumSpawnDepth + (maximumSpawnDepth - minimumSpawnDepth) * speedPercent;
                    debrisSpawnRate = minimumDebrisSpawnRate + (maximumDebrisSpawnRate - minimumDebrisSpawnRate) * speedPercent;
                    pickupSpawnRate = minimumPickupSpawnRate + (maximumPickupSpawnRate - minimumPickupSpawnRate) * speedPercent;
                    
                    debrisSpawnTimer += Time.deltaTime;
                    // Rates are per second, so the interval is the reciprocal: at 3.5 debris/s,
                    // one spawn about every 0.29 s.
                    if (debrisSpawnTimer >= 1 / debrisSpawnRate)
                    {
                        SpawnItem(debrisPrefabs[Random.Range(0, debrisPrefabs.Count)]);
                        debrisSpawnTimer = 0;
                    }
                    if (spawnOuterDebris)
                    {
                        outerDebrisSpawnTimer += Time.deltaTime;
                        if (outerDebrisSpawnTimer >= 1 / outerDebrisSpawnRate)
                        {
                            SpawnOuterItem(debrisPrefabs[Random.Range(0, debrisPrefabs.Count)]);
                            outerDebrisSpawnTimer = 0;
                        }
                    }

                    pickupSpawnTimer += Time.deltaTime;
                    if (pickupSpawnTimer >= 1 / pickupSpawnRate)
                    {
                        SpawnItem(pickupPrefab);
                        pickupSpawnTimer = 0;
                    }

                    // Before freeFallTime the city advances by movementSpeed times the square of
                    // the frame time; at speed 30 and 60 fps that is about 0.008 units per frame.
                    city.transform.Translate(new Vector3(0, 0, 1f).normalized * movementSpeed * Time.deltaTime * Time.deltaTime);

                    // Once Win sets hasWon, this branch no longer runs, so Win is called only once
                    // from here.
                    if(BackPackPickupBehaviour.GetEndLevel() == true)
                    {
                        Win();
                    }
                }
                else
                {
                    // After freeFallTime nothing spawns and the city closes in at movementSpeed
                    // per second; from -100 at speed 50 it reaches -5 in about 1.9 s.
                    city.transform.Translate(new Vector3(0, 0, 1f).normalized * movementSpeed * Time.deltaTime);
                    if(city.transform.position.z >= -5)
                    {
                        // hasCrashed stops all further work in Update, so the death routine starts
                        // only once.
                        hasCrashed = true;
                        StartCoroutine(DeathRoutine());
                    }
                }
            }

            // Items move toward +z at the current fall speed and are removed once their z reaches
            // 10.
            for (int i = 0; i < itemList.Count; i += 1)
            {
                GameObject item = itemList[i];
                movementVelocity = new Vector3(movementVelocity.x, movementVelocity.y, movementSpeed);
                item.transform.Translate(movementVelocity * Time.deltaTime);
                if (item.transform.position.z >= 10f)
                {
					RemoveItem(item);
                }
            }

            for (int i = 0; i < outerItemList.Count; i += 1)
            {
                GameObject item = outerItemList[i];
                // Outer debris always drifts at minimumMovementSpeed, whatever the current fall
                // speed.
                movementVelocity = new Vector3(movementVelocity.x, movementVelocity.y, minimumMovementSpeed);
                item.transform.Translate(movementVelocity * Time.deltaTime);
                if (item.transform.position.z >= 10f)
                {
                    RemoveOuterItem(item);
                }
            }
        }
    }

    public void Win()
    {
        hasWon = true;
        reverseItemManager.enabled = true;
        // Walks each list from its end so each removal doesn't shift the entries still to be
        // visited.
        for (int i = itemList.Count - 1; i >= 0; i -= 1)
        {
            RemoveItem(itemList[i]);
        }
        for (int i = outerItemList.Count - 1; i >= 0; i -= 1)
        {
            RemoveOuterItem(outerItemList[i]);
        }

        StartCoroutine(AliveRoutine());
    }

    public bool HasCrashed()
    {
        return hasCrashed;
    }

    public void IncreaseSpeed()
    {
        // Time-scaled: with the defaults speed grows by 1 unit/s, from 10 to the cap of 50 in 40
        // s.
        movementSpeed += movementSpeedIncrease * Time.deltaTime;
        if (movementSpeed > maximumMovementSpeed)
        {
            movementSpeed = maximumMovementSpeed;
        }
    }

    public void DecreaseSpeed()
    {
        // Not time-scaled: each hit subtracts the full amount, so 18 drops to 8 and is raised back
        // to the floor of 10.
        movementSpeed -= movementSpeedDecrease;
        if (movementSpeed < minimumMovementSpeed)
        {
            movementSpeed = minimumMovementSpeed;
        }
    }

    /// <summary>
    /// Called by the movement loop and by PlayerScript on collision; List.Remove does nothing when
    /// the item is absent.
    /// </summary>
    public void RemoveItem(GameObject item)
    {
        itemList.Remove(item);
        Destroy(item);
    }

    public void RemoveOuterItem(GameObject item)
    {
        outerItemList.Remove(item);
        Destroy(item);
    }

    private void SpawnItem(GameObject itemPrefab)
    {
        // Spawns in a square of side 2 × spawnRadius around the z axis, spawnDepth units down -z.
        Vector3 position = new Vector3(Random.Range(-spawnRadius, spawnRadius), Random.Range(-spawnRadius, spawnRadius), -spawnDepth);
        GameObject item = Instantiate(itemPrefab, position, Quaternion.identity) as GameObject;
        itemList.Add(item);
    }

    /// <summary>
    /// Both bands on each axis are drawn, then a coin flip picks one, so outer debris lands at
    /// least spawnRadius + 2 from the axis; with the defaults x and y each fall in [-40, -7] or [7,
    /// 40].
    /// </summary>
    private void SpawnOuterItem(GameObject itemPrefab)
    {
        float xRange1 = Random.Range(-outerSpawnRadius, -spawnRadius - 2);
        float xRange2 = Random.Range(spawnRadius + 2, outerSpawnRadius);
        float yRange1 = Random.Range(-outerSpawnRadius, -spawnRadius - 2);
        float yRange2 = Random.Range(spawnRadius + 2, outerSpawnRadius);

        float xRange;
        // Random.Range with ints excludes the upper bound, so this yields 0 or 1.
        if(Random.Range(0, 2) == 0)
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

    /// <summary>
    /// hasCrashed is already set, so Update stays idle while the death screen shows for two seconds
    /// before scene 1 reloads.
    /// </summary>
    IEnumerator DeathRoutine()
    {
        hasWon = false;

        reverseItemManager.enabled = false;

        deathCanvas.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(1);
    }

    IEnumerator AliveRoutine()
    {
        // Speed drops to the minimum and speed lines stop; after five seconds the reverse phase is
        // turned off and scene 1 reloads.
        movementSpeed = minimumMovementSpeed;
        speedStripesParticles.enableEmission = false;
        yield return new WaitForSeconds(5);
        hasWon = false;

        reverseItemManager.enabled = false;
        
        SceneManager.LoadScene(1);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    public float BoostAmount = 0;
    public Image BoostBar;

    private ItemManager itemManager;

    // Use this for initialization
    void Start()
    {
        itemManager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // The bar is full at 10 boost; values above that overfill it and the fill is clamped.
        BoostBar.fillAmount = BoostAmount / 10.0f;
    }

    public void IncreaseBoostAmount()
    {
        // Adds one unit, which is one second of boosting at the rate DecreaseBoostAmount spends
        // it.
        BoostAmount += 1;
    }

    public float GetBoostAmount()
    {
        return BoostAmount;
    }

    public void DecreaseBoostAmount()
    {
        BoostAmount -= Time.deltaTime;
    }

    // A pickup adds boost and debris slows the fall; either is used up.
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Pickup")
        {
            IncreaseBoostAmount();
            itemManager.RemoveItem(other.gameObject);
        }
        else if (other.tag == "Debris")
        {
            itemManager.DecreaseSpeed();
            itemManager.RemoveItem(other.gameObject);
        }
    }
}

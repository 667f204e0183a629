// The host's part of the two scenes: the objects, tags, components and inspector values that the
// Unity scenes hold, built in code. Sprites are blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Scene 0 holds one object with the title's behaviour.
    /// </summary>
    public static void Title()
    {
        new GameObject("Title").AddComponent<GameStart>();
    }

    /// <summary>
    /// Objects join Engine.Scene in the order they are created here. That order is the order in
    /// which Engine sends them Awake, Start and Update each frame.
    /// </summary>
    public static void Game()
    {
        new GameObject("DataManager") { tag = "DataManager" }.AddComponent<InputTranslate>();

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The gyro button is an object of its own, since there is no parent to put it under.
        camera.AddComponent<GyroCam>().GyroButtonGO = new GameObject("GyroButton");
        camera.AddComponent<Cardboard>();
        camera.AddComponent<StereoController>();
        camera.AddComponent<CardboardHead>();

        GameObject cardboardButton = new GameObject("CardboardButton");
        EnableCardboard enableCardboard = cardboardButton.AddComponent<EnableCardboard>();
        enableCardboard.CameraGO = camera;
        enableCardboard.CardboardButtonImage = cardboardButton.AddComponent<Image>();
        // Five blank sprites, named cardboard0 to cardboard4, let the status and the tests tell
        // which one the button shows.
        enableCardboard.CardboardSprites = new Sprite[5];
        for (int i = 0; i < enableCardboard.CardboardSprites.Length; i++)
            enableCardboard.CardboardSprites[i] = new Sprite { name = "cardboard" + i };

        GameObject player = new GameObject("Player") { tag = "Player" };
        // With no gravity, the physics step moves the player only by the velocity that scripts
        // give it. Having a body is also what lets its sphere raise triggers with bodiless spheres
        // such as items and the backpack.
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<SphereCollider>().radius = 1;
        player.AddComponent<PlayerScript>().BoostBar = new GameObject("BoostBar").AddComponent<Image>();
        MovementBehaviour movement = player.AddComponent<MovementBehaviour>();
        player.AddComponent<Mono_Movement>();

        new GameObject("Parachute").AddComponent<ParachutePos>().player = player;

        GameObject clouds = new GameObject("Clouds");
        clouds.AddComponent<ParticleSystem>();
        StartPlaneAnimationScript plane = new GameObject("Plane").AddComponent<StartPlaneAnimationScript>();
        plane.EnableMovement = movement;
        plane.EnableParticles = clouds;
        plane.Jump = new GameObject("Jump");
        plane.BagPAckForAnim = new GameObject("PlaneBackpack");
        plane.BagPAckForAnim.AddComponent<Rigidbody>().useGravity = false;
        plane.RealBagPack = new GameObject("Backpack");
        // The real backpack waits, inactive, at x 3. While inactive it gets no Awake and takes no
        // part in physics.
        plane.RealBagPack.transform.position = new Vector3(3, 0, 0);
        plane.RealBagPack.AddComponent<SphereCollider>().radius = 1;
        plane.RealBagPack.AddComponent<BackPackPickupBehaviour>();
        plane.RealBagPack.SetActive(false);

        GameObject manager = new GameObject("ItemManager") { tag = "ItemManager" };
        // One list serves both managers, so both spawn from the same debris prefabs.
        List<GameObject> debris = new List<GameObject> { Item("Debris1", "Debris"), Item("Debris2", "Debris") };
        ItemManager items = plane.EnableItemSpawner = manager.AddComponent<ItemManager>();
        items.debrisPrefabs = debris;
        items.pickupPrefab = Item("Pickup", "Pickup");
        items.cityPrefab = Engine.Prefab("City");
        items.speedStripesPrefab = new GameObject("SpeedStripes");
        items.speedStripesPrefab.AddComponent<ParticleSystem>();
        items.cloudParticles = clouds;
        items.deathCanvas = new GameObject("DeathCanvas").AddComponent<Canvas>();
        items.deathCanvas.gameObject.SetActive(false);
        ReverseItemManager reverse = manager.AddComponent<ReverseItemManager>();
        reverse.debrisPrefabs = debris;
        // While disabled, its Awake still runs, because Engine checks only that the object is
        // active, but Start and Update wait until it is enabled.
        reverse.enabled = false;
        manager.AddComponent<GameManager>();
    }

    /// <summary>
    /// Makes a tagged prefab outside the scene with a 0.5 sphere. Instantiate copies the tag and
    /// the collider onto each clone, so clones are counted by tag and can meet the player's body.
    /// </summary>
    static GameObject Item(string name, string tag)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.tag = tag;
        prefab.AddComponent<SphereCollider>().radius = 0.5f;
        return prefab;
    }
}

/*
 * Drives the game through Play's commands and the engine's frames, then checks the objects' state,
 * one scenario per test. The constructor calls Play.Start, which loads the title scene again, so
 * each test begins at scene 0. The static Input, Random and Engine state is shared between tests,
 * so they must run one at a time, as the assembly attribute sets. Most tests touch once to enter
 * the game scene, then call Jump to wait out the plane intro and leap, before reading or setting
 * components directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scenes with play's own code and runs frames at 30 a second.
public class GameTests
{
    public GameTests()
    {
        // Only the finger is cleared. Held keys, the mouse button and the pointer stay as the last
        // test left them, and the random generator keeps its sequence.
        Input.touching = false;
        Play.Start(false);
    }

    static ItemManager Items { get { return Play.Find("ItemManager").GetComponent<ItemManager>(); } }
    static GameObject Player { get { return Play.Find("Player"); } }
    static GameObject Camera { get { return Play.Find("Main Camera"); } }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Play.Command(command);
    }

    static void Jump()
    {
        // Counting from entering the game, 14.2 s lands in the window where Jump is shown (off at
        // 13.5 s, on at 14.1 s in PlaneIntroLeadsToTheJump), and the touch makes the leap.
        Do("wait 14.2", "touch 0.1");
    }

    static void Near(float expected, float actual)
    {
        Assert.InRange(actual, expected - 0.05f, expected + 0.05f);
    }

    // The same rotation, whichever sign its quaternion has.
    static void SameView(Quaternion expected)
    {
        // Comparing where both rotations send a fixed vector accepts q and -q alike, which a test
        // of the components would not.
        Vector3 d = expected * new Vector3(1, 2, 3) - Camera.transform.rotation * new Vector3(1, 2, 3);
        Assert.True(d.x * d.x + d.y * d.y + d.z * d.z < 1e-6f);
    }

    [Fact]
    public void TitleTouchLoadsTheGame()
    {
        Do("wait 1");
        Assert.Equal(0, Engine.SceneIndex);
        Do("touch 0.1");
        Assert.Equal(1, Engine.SceneIndex);
    }

    [Fact]
    public void TouchLatchHoldsFromBeganUntilEnded()
    {
        // After entering scene 1, the finger is held straight through Input, so Began is followed
        // by Stationary frames.
        Do("touch 0.1");
        InputTranslate latch = Play.Find("DataManager").GetComponent<InputTranslate>();
        Input.touching = true;
        Play.Run(0.5f);
        Assert.True(latch.GetTouchDown());
        Input.touching = false;
        // One frame with the finger up gives the Ended phase, which drops the latch.
        Play.Run(Play.FrameTime);
        Assert.False(latch.GetTouchDown());
    }

    [Fact]
    public void PlaneIntroLeadsToTheJump()
    {
        Do("touch 0.1", "wait 10.5");
        Assert.Equal(0, Play.Find("PlaneBackpack").transform.position.y);
        Do("wait 3");
        Assert.False(Play.Find("Jump").activeSelf);
        Assert.False(Play.Find("Backpack").activeSelf);
        Assert.True(Play.Find("PlaneBackpack").transform.position.y < 0);
        Do("wait 0.6");
        Assert.True(Play.Find("Jump").activeSelf);
        Assert.True(Play.Find("Backpack").activeSelf);
        Assert.Equal(0, Play.Count("Debris"));
        Do("touch 0.1");
        Assert.False(Play.Find("Jump").activeSelf);
        Assert.True(Play.Find("Clouds").activeSelf);
        Assert.True(Items.enabled && Player.GetComponent<MovementBehaviour>().enabled);
        Do("wait 16");
        Assert.Null(Play.Find("Plane"));
        // A jump after 30 s still starts the fall, and the plane goes then.
        Play.Start(false);
        Do("touch 0.1", "wait 31");
        Assert.NotNull(Play.Find("Plane"));
        Do("touch 0.1");
        Assert.True(Items.enabled && Player.GetComponent<MovementBehaviour>().enabled);
        Assert.Null(Play.Find("Plane"));
    }

    [Fact]
    public void FreeFallEndsInACrashAndAReload()
    {
        Do("touch 0.1");
        Jump();
        Do("wait 1");
        Assert.True(Items.movementSpeed > Items.minimumMovementSpeed);
        Assert.True(Play.Count("Debris") > 0 && Play.Count("Pickup") > 0);
        Do("wait 29");
        // This polls one frame at a time, at most 300 frames (10 s), and stops as soon as the
        // death canvas shows.
        for (int frame = 0; frame < 300 && !Items.deathCanvas.gameObject.activeSelf; frame++)
            Play.Run(Play.FrameTime);
        Assert.True(Items.deathCanvas.gameObject.activeSelf && Items.freeFallTimer >= Items.freeFallTime);
        Assert.True(Play.Find("City").transform.position.z >= -5);
        Do("wait 2.1");
        Assert.Null(Play.Find("City"));
        // A scene time under half a second shows that the scene was just loaded again.
        Assert.True(Engine.SceneTime < 0.5f);
    }

    [Fact]
    public void CatchingTheBackpackWinsAndTheNextGameStartsAfresh()
    {
        // Turning the view makes the fall drift sideways toward the backpack, which Scenes places
        // at x 3. Spheres of radius 1 and 1 meet within 2 units.
        Do("touch 0.1", "hardset 0 150 0");
        Jump();
        for (int frame = 0; frame < 150 && !BackPackPickupBehaviour.GetEndLevel(); frame++)
            Play.Run(Play.FrameTime);
        Assert.Equal(0, Play.Count("Pickup"));
        Assert.True(Items.GetComponent<ReverseItemManager>().enabled);
        Do("wait 5.1");
        Assert.True(Engine.SceneTime < 0.5f);
        // In the reloaded game, a new jump leaves the reverse manager off, so the win did not
        // carry over.
        Jump();
        Do("wait 1");
        Assert.False(Items.GetComponent<ReverseItemManager>().enabled);
    }

    [Fact]
    public void PKeyWinsAndTheReverseSequenceFliesDebrisBack()
    {
        Do("touch 0.1");
        Jump();
        Do("wait 1", "key P 0.1");
        Assert.Equal(0, Play.Count("Pickup"));
        Assert.True(Items.GetComponent<ReverseItemManager>().enabled);
        Do("wait 0.5");
        GameObject debris = Engine.Scene.Last(o => o.tag == "Debris");
        float z = debris.transform.position.z;
        Assert.InRange(z, 0, 10);
        Do("wait 1");
        Assert.True(debris.transform.position.z < z);
        Do("wait 2.5");
        Assert.DoesNotContain(debris, Engine.Scene);
        Do("wait 1.1");
        Assert.True(Engine.SceneTime < 0.5f);
    }

    [Fact]
    public void SteeringFollowsTheViewAndBoostSpeedsItUp()
    {
        Do("touch 0.1", "hardset 0 160 0");
        Jump();
        Rigidbody body = Player.GetComponent<Rigidbody>();
        PlayerScript player = Player.GetComponent<PlayerScript>();
        Near(0.35f, body.velocity.x);
        Assert.True(Player.transform.position.x > 0);
        // At yaw 160 the steady sideways speed is about 0.35. Holding the finger with 0.5 boost
        // lifts it to about 1 and uses 0.2 boost in 0.2 s, one unit a second, until boost runs out
        // and the speed falls back.
        player.BoostAmount = 0.5f;
        Input.touching = true;
        Play.Run(0.2f);
        Near(1, body.velocity.x);
        Near(0.3f, player.BoostAmount);
        Play.Run(1);
        Near(0.35f, body.velocity.x);
        // One frame's use, about 0.033, may take boost just below zero.
        Assert.InRange(player.BoostAmount, -0.04f, 0);
        Input.touching = false;
        player.BoostAmount = 5;
        Play.Run(Play.FrameTime);
        // The bar shows boost over 10: 5 gives 0.5, and 12 gives 1 because Image clamps fillAmount
        // to 0..1.
        Assert.Equal(0.5f, player.BoostBar.fillAmount);
        player.BoostAmount = 12;
        Play.Run(Play.FrameTime);
        Assert.Equal(1, player.BoostBar.fillAmount);
    }

    [Fact]
    public void PickupsAddBoostAndDebrisSlowsTheFall()
    {
        Do("touch 0.1");
        Jump();
        Do("wait 0.5");
        GameObject pickup = Engine.Scene.First(o => o.tag == "Pickup");
        // The pickup is moved to where the player's sphere (radius 1 plus 0.5) reaches it within
        // the next frames.
        pickup.transform.position = new Vector3(0, 0, -2);
        Play.Run(0.1f);
        Assert.Equal(1, Player.GetComponent<PlayerScript>().BoostAmount);
        Assert.DoesNotContain(pickup, Engine.Scene);
        Items.movementSpeed = 30;
        GameObject debris = Engine.Scene.First(o => o.tag == "Debris");
        debris.transform.position = new Vector3(0, 0, -2);
        Play.Run(0.1f);
        // One hit takes movementSpeedDecrease off, and up to 0.11 more allows for speed regained
        // over the 3 frames.
        Assert.InRange(Items.movementSpeed, 30 - Items.movementSpeedDecrease, 30 - Items.movementSpeedDecrease + 0.11f);
        Assert.DoesNotContain(debris, Engine.Scene);
    }

    [Fact]
    public void SpeedStaysWithinItsBounds()
    {
        Do("touch 0.1");
        Jump();
        // Right after the jump, a decrease leaves speed at the minimum and no lower. A speed just
        // under the maximum is capped at it after a second.
        Items.DecreaseSpeed();
        Assert.Equal(Items.minimumMovementSpeed, Items.movementSpeed);
        Items.movementSpeed = Items.maximumMovementSpeed - 0.01f;
        Do("wait 1");
        Assert.Equal(Items.maximumMovementSpeed, Items.movementSpeed);
    }

    [Fact]
    public void DragTurnsTheViewWithoutAGyroscope()
    {
        Do("touch 0.1");
        Assert.False(Play.Find("GyroButton").activeSelf);
        Do("drag -100 0 2");
        // Without a gyroscope, dragging 100 units left for 2 s leaves the yaw between 130 and 160
        // degrees.
        Assert.InRange(Camera.transform.rotation.eulerAngles.y, 130, 160);
    }

    [Fact]
    public void GyroscopeTurnsTheViewAndHandsBackFromManualAndHardSet()
    {
        Play.Start(true);
        Do("touch 0.1", "tilt 0 30 0", "wait 0.1");
        Quaternion gyroView = Camera.transform.rotation;
        Assert.True(Play.Find("GyroButton").activeSelf);
        Assert.NotEqual(Quaternion.Euler(90, 180, 0).eulerAngles, gyroView.eulerAngles);
        Do("manual", "drag 100 0 1");
        Assert.True(GyroCam.Instance.ManualInput);
        // Back on the gyroscope, 1.1 s returns the view to what the tilt alone gave.
        Do("gyro", "wait 1.1");
        Assert.False(GyroCam.Instance.ManualInput);
        SameView(gyroView);
        // A hard set holds yaw 20 for 2 s even with the gyroscope on, and follow then hands the
        // view back to it.
        Do("hardset 10 20 0", "wait 2");
        Near(20, Camera.transform.rotation.eulerAngles.y);
        Do("follow", "wait 2");
        SameView(gyroView);
    }

    [Fact]
    public void CardboardButtonTogglesVRModeAndAnimates()
    {
        Do("touch 0.1");
        Cardboard cardboard = Camera.GetComponent<Cardboard>();
        Assert.False(cardboard.VRModeEnabled || cardboard.enabled);
        Do("cardboard", "wait 0.5");
        Assert.True(cardboard.VRModeEnabled && cardboard.enabled);
        Assert.True(Camera.GetComponent<StereoController>().enabled && Camera.GetComponent<CardboardHead>().enabled);
        // Half a second plays the button's animation through to the last of its five sprites.
        Assert.Equal("cardboard4", Play.Find("CardboardButton").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Do("cardboard");
        Assert.False(cardboard.VRModeEnabled || Camera.GetComponent<CardboardHead>().enabled);
        // This camera object has none of the Cardboard components. The test passes only if the
        // button copes, since any exception would fail it.
        Play.Find("CardboardButton").GetComponent<EnableCardboard>().CameraGO = new GameObject("Bare");
        Do("cardboard");
    }

    [Fact]
    public void KeysMoveThePlayerAndTheParachuteFollows()
    {
        Do("touch 0.1", "key D 1", "key W 1");
        Near(1, Player.transform.position.x);
        Near(1, Player.transform.position.y);
        Vector3 chute = Play.Find("Parachute").transform.position;
        // Each key moves the player about one unit a second. The parachute copies the player's x
        // and y and keeps z at 10.4.
        Assert.True(chute.x == Player.transform.position.x && chute.y == Player.transform.position.y && chute.z == 10.4f);
    }
}

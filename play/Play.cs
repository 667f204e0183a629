// The start: does the host's part. It builds the scenes, runs the frames at 30 a second and feeds
// the input that it reads from standard input, one command a line, answering each with a status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// One frame at 30 a second, about 0.0333 s. Run and the extra frames in Command all step by
    /// it.
    /// </summary>
    public const float FrameTime = 1f / 30;

    static void Main(string[] args)
    {
        Start(args.Contains("--gyro"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A missing word (IndexOutOfRangeException), a word that is not a number
            // (FormatException) or an unknown key name (ArgumentException from Enum.Parse) gets
            // the not-a-command answer. Any other exception leaves the loop and ends the program.
            try
            {
                Console.WriteLine(Command(line));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("not a command: " + line);
            }
        }
    }

    public static void Start(bool gyro)
    {
        // This is set before Engine.Start, so the game's components already see the gyroscope
        // support when they awake. The attitude goes back to identity so that a tilt from an
        // earlier game does not carry over.
        SystemInfo.supportsGyroscope = gyro;
        Input.gyro.attitude = Quaternion.identity;
        // Title becomes build index 0 and Game index 1, and Engine.Start loads index 0 at once.
        Engine.Start(Scenes.Title, Scenes.Game);
    }

    public static void Run(float seconds)
    {
        // Seconds are rounded to whole frames: 0.1 s gives 3 frames and 14.2 s gives 426. Anything
        // under half a frame, including zero or a negative time, runs none.
        for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
            Engine.Frame(FrameTime);
    }

    // Carries out one command and answers with the status line.
    public static string Command(string line)
    {
        // Runs of spaces split like one space. An empty line has no words, so name is null and
        // falls to the default answer.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        string name = words.FirstOrDefault();
        // These five act on objects that only the game scene builds, so they are refused in other
        // scenes. The other commands work in either scene.
        if (Engine.SceneIndex != 1 && new[] { "cardboard", "manual", "gyro", "hardset", "follow" }.Contains(name))
            return "not in scene 1: " + line;
        switch (name)
        {
            case "wait":
                Run(number(1));
                break;
            case "touch":
                // The finger is held for the given time, then one more frame runs with it lifted,
                // which Input reports once as Ended. So touch 0.1 takes 3 frames down and 1 up.
                float touchSeconds = number(1);
                Input.touching = true;
                Run(touchSeconds);
                Input.touching = false;
                Engine.Frame(FrameTime);
                break;
            // The button is down for one frame at the old pointer place, so the press is seen
            // there. Then the pointer jumps by the offset and is held. The release only shows in
            // the next command's first frame, and since the pointer is never reset, drags add up.
            case "drag":
                Vector3 move = new Vector3(number(1), number(2), 0);
                float dragSeconds = number(3);
                Input.mouseHeld = true;
                Engine.Frame(FrameTime);
                Input.mousePosition += move;
                Run(dragSeconds);
                Input.mouseHeld = false;
                break;
            case "key":
                // Enum.Parse matches the KeyCode name case by case, so "key p" is not a command.
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                float keySeconds = number(2);
                Input.keysHeld.Add(key);
                Run(keySeconds);
                Input.keysHeld.Remove(key);
                break;
            case "tilt":
                Input.gyro.attitude = Quaternion.Euler(number(1), number(2), number(3));
                break;
            // This and the four commands below run no frame, so the status shows their direct
            // effect. A tilt, likewise, is only read from the next frame on.
            case "cardboard":
                Find("CardboardButton").GetComponent<EnableCardboard>().CardboardButtonClicked();
                break;
            case "manual":
                GyroCam.Instance.SetManualInput();
                break;
            case "gyro":
                GyroCam.Instance.SetGyroInput();
                break;
            case "hardset":
                GyroCam.Instance.HardSetRotation(Quaternion.Euler(number(1), number(2), number(3)));
                break;
            case "follow":
                GyroCam.Instance.FollowGyro = true;
                break;
            default:
                return "not a command: " + line;
        }
        return Status();
    }

    public static string Status()
    {
        // Invariant formatting gives a dot as the decimal mark and two places, in any locale.
        string status = Invariant($"scene={Engine.SceneIndex} t={Engine.SceneTime:F2}");
        if (Engine.SceneIndex != 1)
            return status;
        ItemManager items = Find("ItemManager").GetComponent<ItemManager>();
        PlayerScript player = Find("Player").GetComponent<PlayerScript>();
        GameObject city = Find("City");
        Image cardboardButton = Find("CardboardButton").GetComponent<Image>();
        // Play.Find also sees inactive objects, so jump, gyrobutton and dead read off rather than
        // vanish. The plane and the city are checked for null because they can be gone.
        return status + Invariant($" plane={OnOff(Find("Plane") != null)} jump={OnOff(Find("Jump").activeSelf)}")
            + Invariant($" bag={Find("PlaneBackpack").transform.position.y:F2} speed={items.movementSpeed:F2} fall={items.freeFallTimer:F2}")
            + Invariant($" debris={Count("Debris")} pickups={Count("Pickup")} city={(city == null ? "-" : Invariant($"{city.transform.position.z:F2}"))}")
            + Invariant($" boost={player.BoostAmount:F2} bar={player.BoostBar.fillAmount:F2}")
            + $" player={Xyz(player.transform.position)} chute={Xyz(Find("Parachute").transform.position)}"
            + $" view={Xyz(Find("Main Camera").transform.rotation.eulerAngles)} manual={OnOff(GyroCam.Instance.ManualInput)}"
            + $" gyrobutton={OnOff(Find("GyroButton").activeSelf)} vr={OnOff(Find("Main Camera").GetComponent<Cardboard>().VRModeEnabled)}"
            + $" sprite={(cardboardButton.sprite == null ? "-" : cardboardButton.sprite.name)} dead={OnOff(items.deathCanvas.gameObject.activeSelf)}"
            + $" reverse={OnOff(items.GetComponent<ReverseItemManager>().enabled)}";
    }

    // Any object in the scene by name, active or not.
    public static GameObject Find(string name)
    {
        // Unlike GameObject.Find, this does not skip inactive objects. The first match in creation
        // order wins, and prefabs, kept out of Engine.Scene, are never found.
        return Engine.Scene.Find(o => o.name == name);
    }

    public static int Count(string tag)
    {
        // Clones take their prefab's tag and are counted; the prefabs themselves are not in the
        // scene.
        return Engine.Scene.Count(o => o.tag == tag);
    }

    static string OnOff(bool on) { return on ? "on" : "off"; }
    static string Xyz(Vector3 v) { return Invariant($"{v.x:F2},{v.y:F2},{v.z:F2}"); }
    static string Invariant(FormattableString text) { return FormattableString.Invariant(text); }
}

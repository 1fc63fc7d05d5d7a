// The host's part: registers the scenes, loads MainMenu, runs the frames and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>Starts the game afresh, with its preferences kept in prefsFile.</summary>
    public static void Boot(string prefsFile)
    {
        // Invariant culture makes float.Parse accept a dot as the decimal mark and makes printed
        // numbers use one, whatever the machine's locale, so "slide SteeringSlider 0.5" reads as
        // one half.
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Application.Quit();
        // Accelerometer input starts off and at rest; only the tilt command turns it on.
        SystemInfo.supportsAccelerometer = false;
        Input.acceleration = Vector3.zero;
        PlayerPrefs.FilePath = prefsFile;
        // These product IDs match the coin-pack store buttons and the car_lambo car that
        // Scenes.MainMenu builds.
        CodelessIAPStoreListener store = CodelessIAPStoreListener.Instance;
        store.AddProduct("car_lambo", "$4.99");
        store.AddProduct("coin200", "$0.99");
        store.AddProduct("coin500", "$1.99");
        store.AddProduct("coin1500", "$3.99");
        // Each builder is looked up by this name when a scene of that name loads.
        SceneManager.Register("MainMenu", Scenes.MainMenu);
        SceneManager.Register("Gameplay", Scenes.Gameplay);
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Carries out one command and returns the screen.</summary>
    public static string Run(string line)
    {
        // Runs of spaces give no empty words, so an empty or blank line has no words and reaches
        // the default case, which prints the command list.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "click":
                    // A missing object, an object without a Button, or a button that is not
                    // interactable does nothing; no error is shown and the frame below still runs.
                    Button b = GameObject.Find(w[1])?.GetComponent<Button>();
                    if (b != null && b.interactable) b.onClick.Invoke();
                    break;
                case "slide":
                    // A wrong name throws NullReferenceException, a bad number FormatException and
                    // a missing value IndexOutOfRangeException; all of them land in the catch
                    // below.
                    GameObject.Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2]);
                    break;
                case "key":
                    // The key name is matched without regard to case, so "key escape" and "key
                    // Escape" are the same.
                    Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
                    break;
                case "tilt":
                    SystemInfo.supportsAccelerometer = true;
                    Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0);
                    break;
                case "wait":
                    float seconds = float.Parse(w[1]);
                    // The small margin stops float drift from adding a frame: "wait 0.5" at 60
                    // frames a second should run 30 frames, but t summed 30 times from 1/60 may
                    // land just below 0.5 and would run a 31st.
                    for (float t = 0; t < seconds - 1e-4f; t += Engine.FrameTime) Engine.Frame();
                    // Wait has run its own frames, so it returns without the extra frame below.
                    return Screen();
                case "show":
                    // Show and the help text advance no frame.
                    return Show(w[1]) + Screen();
                default:
                    return "commands: click NAME, slide NAME VALUE, key KEYCODE, tilt X, wait SECONDS, show NAME\n" + Screen();
            }
        }
        catch (Exception e)
        {
            // A failed command runs no frame; the screen is still printed after the message.
            return "error: " + e.Message + "\n" + Screen();
        }
        // Click, slide, key and tilt fall out of the switch and get one frame here, so the screen
        // shows their effect.
        Engine.Frame();
        return Screen();
    }

    /// <summary>The scene's name, and each active UI object with what it shows.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        // Objects are listed in SceneObjects order, and inactive ones are skipped.
        foreach (GameObject go in Engine.SceneObjects.Where(o => o.activeInHierarchy))
        {
            // Each component kind gives one part or null. A Text always gives a part, an empty one
            // shown as two quotes, while an Image without a sprite or an Animator that has played
            // nothing gives none.
            string shown = string.Join(", ", new[] { go.GetComponent<Text>() is Text t ? "\"" + t.text + "\"" : null,
                go.GetComponent<Button>() is Button b ? (b.interactable ? "button" : "button, not interactable") : null,
                go.GetComponent<Slider>() is Slider sl ? "slider " + sl.value : null,
                go.GetComponent<Image>()?.sprite is Sprite sp ? "sprite " + sp.name : null,
                go.GetComponent<Animator>()?.state is string st ? "[" + st + "]" : null }.Where(x => x != null));
            // An active object with none of these parts, such as a bare container, is left out.
            if (shown != "") s.Append("  ").Append(go.name).Append(": ").Append(shown).Append('\n');
        }
        return s.ToString();
    }

    static string Show(string name)
    {
        // The name must match exactly, the object may be active or not, and the first match wins.
        GameObject go = Engine.SceneObjects.FirstOrDefault(o => o.name == name);
        if (go == null) return "no object " + name + "\n";
        Rigidbody rb = go.GetComponent<Rigidbody>();
        // Children are listed only when they are active themselves; text meshes come from the
        // whole subtree, and audio sources from the object alone.
        return name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position
            + ", rotation " + go.transform.eulerAngles + (rb == null ? "" : ", velocity " + rb.velocity) + ", children: "
            + string.Join(" ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).Where(c => c.activeSelf).Select(c => c.name)) + "\n"
            + string.Concat(go.GetComponentsInChildren<TextMesh>().Select(t => "  text \"" + t.text + "\"\n"))
            + string.Concat(go.GetComponentsInChildren<AudioSource>().Where(a => a.gameObject == go)
                .Select(a => "  " + a.clip.name + ": " + (a.isPlaying ? "playing" : "not playing") + ", " + (a.mute ? "muted" : "not muted") + "\n"));
    }

    static void Main(string[] args)
    {
        // The first argument, if any, names the preferences file.
        Boot(args.Length > 0 ? args[0] : "playerprefs.prefs");
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null) Console.Write(Run(line));
    }
}

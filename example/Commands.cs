/*
 * Drives the game from a text script: each line becomes a pointer, key, wait, lifecycle or
 * inspection command, played through Host, which advances frames so the game's own code reacts.
 * RunScript feeds lines to Execute until one returns false, and only quit returns false. Malformed
 * lines are logged and skipped, so they never stop the run. Pointer commands take world
 * coordinates and convert them through the main camera. The screen command prints TMP link
 * positions in those same world coordinates, so a printed link can be pasted straight into a tap
 * line.
 */
using System;
using System.Globalization;
using System.IO;
using AMR;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The host's script: one command a line, played as the player's input between frames (see README).
public static class Commands
{
    // Plays every line of the script, then quits (unless a quit command ended it first).
    public static void RunScript(TextReader script)
    {
        string line;
        // ReadLine returns null at the end of input; the loop ends sooner only when Execute
        // reports quit.
        while ((line = script.ReadLine()) != null)
        {
            if (!Execute(line))
            {
                return;
            }
        }
        // Reaching the end without a quit line still quits, so the game's quit handling runs
        // whether or not the script ends with quit.
        Execute("quit");
    }

    // Runs one line; false after quit. A bad line is printed and skipped.
    public static bool Execute(string line)
    {
        // Everything from the first '#' is a comment, so a blank or comment-only line yields no
        // words and is accepted as a no-op.
        int comment = line.IndexOf('#');
        if (comment >= 0)
        {
            line = line.Substring(0, comment);
        }
        // A null separator array splits on any whitespace, and RemoveEmptyEntries folds runs of
        // spaces, so "tap  1   2" gives three words.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        Vector2 screen;
        float seconds;
        KeyCode key;
        // A shown interstitial or rewarded video covers the screen: no touch reaches the game until it closes.
        if (Array.IndexOf(new[] { "tap", "down", "move", "up", "click" }, words[0]) >= 0
            && (AMRSDK.isInterstitialShowing() || AMRSDK.isRewardedVideoShowing()))
        {
            // A dropped pointer command still returns true, so the script goes on with the next
            // line.
            Host.Log.WriteLine("ad showing, dropped: " + line.Trim());
            return true;
        }
        switch (words[0])
        {
            case "tap":
                if (!TryScreen(words, out screen))
                {
                    return Bad(line);
                }
                Tap(screen);
                break;
            case "down":
            case "move":
                if (!TryScreen(words, out screen))
                {
                    return Bad(line);
                }
                // down and move only place the pointer (down also presses it), then run one frame;
                // the button stays held across later lines until an up.
                Host.SetMousePosition(screen);
                if (words[0] == "down")
                {
                    Host.MouseDown();
                }
                Host.Frame();
                break;
            case "up":
                // up releases wherever the last down or move left the pointer; it takes no
                // coordinates.
                Host.MouseUp();
                Host.Frame();
                break;
            case "click":
                // The name is everything after the word click, so names with spaces work: "click
                // Play Now # x" becomes "Play Now" after comment stripping and both trims.
                Click(line.Trim().Substring(5).Trim());
                break;
            case "key":
                // Key names match KeyCode members ignoring case, so "key escape" presses
                // KeyCode.Escape.
                if (words.Length != 2 || !Enum.TryParse(words[1], true, out key))
                {
                    return Bad(line);
                }
                Host.PressKey(key);
                Host.Frame();
                break;
            case "wait":
                if (words.Length != 2 || !TryNumber(words[1], out seconds))
                {
                    return Bad(line);
                }
                // The whole duration goes to Host.Run instead of frames being stepped here.
                Host.Run(seconds);
                break;
            case "pause":
            case "resume":
                Host.ApplicationPause(words[0] == "pause");
                Host.Frame();
                break;
            case "screen":
                PrintScreen();
                break;
            case "quit":
                Host.ApplicationQuit();
                return false;
            default:
                return Bad(line);
        }
        return true;
    }

    static bool Bad(string line)
    {
        // Returns true like every other outcome but quit, so one bad line never ends the script.
        Host.Log.WriteLine("bad command: " + line.Trim());
        return true;
    }

    static bool TryNumber(string word, out float value)
    {
        // Invariant culture keeps the decimal point a dot on any machine locale, matching how
        // Format prints link positions.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // The screen point of the world point X Y (words 1 and 2) on the main camera.
    static bool TryScreen(string[] words, out Vector2 screen)
    {
        screen = Vector2.zero;
        float x, y;
        if (words.Length != 3 || !TryNumber(words[1], out x) || !TryNumber(words[2], out y))
        {
            return false;
        }
        Camera camera = Camera.main;
        if (camera == null)
        {
            Host.Log.WriteLine("no main camera");
            return false;
        }
        // With the orthographic camera the scenes build at the origin, world (0, 0) lands on the
        // screen centre; z 0 is the plane the shapes are placed on.
        screen = camera.WorldToScreenPoint(new Vector3(x, y, 0f));
        return true;
    }

    // A touch: UI click handlers under the point first, then the mouse down for a frame and up the next.
    static void Tap(Vector2 screen)
    {
        // The pointer moves before the click is dispatched, so anything reading the mouse position
        // during the handlers already sees the tap point.
        Host.SetMousePosition(screen);
        try
        {
            EventSystem.ExecuteClick(screen);
        }
        catch (Exception e)
        {
            // A throwing handler is only logged, and the tap still goes on to the press and
            // release.
            Debug.LogException(e);
        }
        Host.MouseDown();
        // Down and up are a frame apart, so code polling each frame sees the button held for one
        // frame and then released.
        Host.Frame();
        Host.MouseUp();
        Host.Frame();
    }

    static void Click(string name)
    {
        // Takes the first eligible button in FindObjectsOfType order; with duplicate names, that
        // order decides which one is clicked.
        foreach (Button button in Object.FindObjectsOfType<Button>())
        {
            // The name must match exactly, case included, and the button must be active, enabled
            // and interactable.
            if (button.name == name && button.gameObject.activeInHierarchy && button.enabled && button.IsInteractable())
            {
                try
                {
                    // onClick is invoked directly, with no pointer position or press, so only that
                    // button's listeners run.
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                Host.Frame();
                return;
            }
        }
        // A miss is only logged, and no frame is run.
        Host.Log.WriteLine("click: no active button " + name);
    }

    // The active scene, its shown texts (TMP links with the world point to tap) and its shown buttons.
    static void PrintScreen()
    {
        TextWriter log = Host.Log;
        log.WriteLine("== scene: " + SceneManager.GetActiveScene().name);
        foreach (Graphic graphic in Object.FindObjectsOfType<Graphic>())
        {
            // Inactive, disabled or canvas-hidden graphics are skipped, so the output lists only
            // what is drawn.
            if (!graphic.isActiveAndEnabled || !Shown(graphic.transform))
            {
                continue;
            }
            if (graphic is Text text)
            {
                // Escape keeps a multi-line text on one output line.
                log.WriteLine(text.name + ": " + Escape(text.text));
            }
            else if (graphic is TMP_Text tmp)
            {
                log.WriteLine(tmp.name + ": " + Escape(tmp.text));
                PrintLinks(tmp);
            }
        }
        // Buttons are listed by object name, the name click expects.
        foreach (Button button in Object.FindObjectsOfType<Button>())
        {
            if (button.isActiveAndEnabled && Shown(button.transform))
            {
                log.WriteLine("[button] " + button.name);
            }
        }
    }

    // False under a disabled Canvas (not drawn).
    static bool Shown(Transform t)
    {
        // Walks up to the root; a disabled Canvas on the object itself or on any ancestor hides
        // it.
        for (; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return false;
            }
        }
        return true;
    }

    static string Escape(string s)
    {
        // Null prints as empty, carriage returns are dropped and line feeds become a literal
        // backslash-n, so "A\r\nB" prints as A\nB.
        return (s ?? "").Replace("\r", "").Replace("\n", "\\n");
    }

    // Each link's middle character as a world point: the characters lie in one line across the text's rect
    // (as TMP_TextUtilities lays them out), in pixels on an overlay canvas.
    static void PrintLinks(TMP_Text tmp)
    {
        TMP_TextInfo info = tmp.textInfo;
        Camera camera = Camera.main;
        // Nothing can be placed without links, laid-out characters, a rect, or a camera to convert
        // with.
        if (info.linkCount == 0 || info.characterCount == 0 || tmp.rectTransform == null || camera == null)
        {
            return;
        }
        Canvas canvas = tmp.canvas;
        // On an overlay canvas the world corners already are screen pixels, and a text with no
        // canvas is handled the same way; other canvases are projected through the main camera.
        bool overlay = canvas == null || canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay;
        Vector3[] corners = new Vector3[4];
        tmp.rectTransform.GetWorldCorners(corners);
        float xMin = float.MaxValue, xMax = float.MinValue, yMin = float.MaxValue, yMax = float.MinValue;
        foreach (Vector3 corner in corners)
        {
            Vector3 p = overlay ? corner : camera.WorldToScreenPoint(corner);
            xMin = Mathf.Min(xMin, p.x);
            xMax = Mathf.Max(xMax, p.x);
            yMin = Mathf.Min(yMin, p.y);
            yMax = Mathf.Max(yMax, p.y);
        }
        for (int i = 0; i < info.linkCount; i++)
        {
            TMP_LinkInfo link = info.linkInfo[i];
            // Integer division halves the length, and half a character is added to reach that
            // character's centre: first index 10 and length 5 give 10 + 2 + 0.5 = 12.5.
            float middle = link.linkTextfirstCharacterIndex + link.linkTextLength / 2 + 0.5f;
            // Characters are taken as evenly spread across the rect: with 40 characters and a rect
            // from x 140 to 940, 140 + 12.5 / 40 * 800 = 390.
            float x = xMin + middle / info.characterCount * (xMax - xMin);
            // The point takes the rect's vertical middle and goes back to world space, so the
            // printed pair is what tap X Y expects.
            Vector3 world = camera.ScreenToWorldPoint(new Vector3(x, (yMin + yMax) * 0.5f, 0f));
            Host.Log.WriteLine("[link " + link.GetLinkID() + " @ " + Format(world.x) + "," + Format(world.y) + "]");
        }
    }

    static string Format(float value)
    {
        // At most three decimals with a dot separator: 1.23456 prints as 1.235, and 2 prints as 2.
        return value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}

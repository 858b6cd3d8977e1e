// What Unity does around the scripts: runs the frame loop on game time and turns typed commands into
// button clicks, pointer clicks, drags, mouse presses and text input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static, so its static constructor runs before any member is first used, and that is when the log
/// listener and scene loader are installed; Run, Find and Show are the entry points.
/// </summary>
public static class Host
{
    /// <summary>
    /// Game seconds per frame: 20 frames make one second of Engine.time, so RunUntilIdle's 120 s
    /// cap comes to about 2400 frames.
    /// </summary>
    public const float FrameTime = 0.05f;
    /// <summary>
    /// All output, log messages included, goes through this writer, so assigning another TextWriter
    /// captures it.
    /// </summary>
    public static TextWriter Out = Console.Out;
    /// <summary>Every error and exception logged since the start.</summary>
    public static readonly List<string> Errors = new List<string>();

    static Host()
    {
        Engine.sceneLoader = Scenes.Load;
        // Plain Log messages are only printed; every other LogType, warnings included, is added to
        // Errors and printed after "ERROR: ", with the stack trace on the next line when there is
        // one.
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            if (type == LogType.Log) { Out.WriteLine(message); return; }
            Errors.Add(message);
            Out.WriteLine("ERROR: " + message + (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace));
        };
    }

    /// <summary>Runs frames until nothing waits on game time, at most 120 s of it.</summary>
    public static void RunUntilIdle()
    {
        // The cap ends the loop even if something keeps reporting progress, such as a coroutine
        // that loops on WaitForSeconds.
        float limit = Engine.time + 120f;
        // The limit is tested after each frame, so at least one frame always runs; the loop also
        // goes on while only Engine.Waiting holds, stepping time toward timed waits.
        while (Engine.Step(FrameTime) || Engine.Waiting)
            if (Engine.time >= limit) break;
    }

    /// <summary>Runs one typed command; false for quit.</summary>
    public static bool Run(string line)
    {
        // At most three words, so the text given to type keeps its spaces: "type Name Hello there"
        // gives type, Name and "Hello there".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Words each command needs after its name; with too few the switch gets "" and prints
        // usage, so "click" alone shows the command list, and unknown names need 0 and reach
        // default too.
        int arguments = words[0] == "drag" ? 2 : words[0] == "load" || words[0] == "click" || words[0] == "type" || words[0] == "wait" ? 1 : 0;
        switch (words.Length > arguments ? words[0] : "")
        {
            case "quit": return false;
            case "load": SceneManager.LoadScene(words[1]); break;
            // A target behind a panel prints a notice and is not looked up; drag checks both
            // names.
            case "click": if (!UnderPanel(words[1])) Click(Find(words[1])); break;
            case "drag": if (!UnderPanel(words[1]) && !UnderPanel(words[2])) Drag(Find(words[1]), Find(words[2])); break;
            case "type":
                InputField field = Find(words[1])?.GetComponent<InputField>();
                if (field == null) Out.WriteLine("no such object");
                else field.text = words.Length > 2 ? words[2] : "";
                break;
            case "mouse":
                // The flag is up for exactly one frame, so Input.GetMouseButtonDown(0) is true
                // during that frame's Update only.
                Engine.mouseButtonDown = true;
                Engine.Step(FrameTime);
                Engine.mouseButtonDown = false;
                break;
            case "wait":
                // Invariant culture, so "0.5" parses whatever the locale; a bad number returns
                // without running any frames.
                if (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) { Out.WriteLine("wait <seconds>"); return true; }
                float until = Engine.time + seconds;
                while (Engine.time < until) Engine.Step(FrameTime);
                break;
            // show and usage return here, skipping RunUntilIdle, so they never advance game time.
            case "show": Out.Write(Show()); return true;
            default: Out.WriteLine("commands: load <scene>, click <object>, drag <card> <object>, type <object> <text>, mouse, wait <seconds>, show, quit"); return true;
        }
        // Effects that finish over later frames, such as a scene load applied at the end of a
        // Step, complete before the next command is read.
        RunUntilIdle();
        return true;
    }

    /// <summary>An active object by name, or a card as zone/n (n from 1).</summary>
    public static GameObject Find(string name)
    {
        // Only the first two parts count: "playerHand/2" is the second active card under
        // playerHand.
        string[] parts = name.Split('/');
        GameObject go = GameObject.Find(parts[0]);
        if (go == null || parts.Length == 1) return go;
        CardController[] cards = Cards(go.transform);
        // A failed parse leaves n at 0, so "zone/x" and "zone/0" both give null, as does an n past
        // the last card.
        int.TryParse(parts[1], out int n);
        return n >= 1 && n <= cards.Length ? cards[n - 1].gameObject : null;
    }

    /// <summary>As in Unity, where the panel's image takes the pointer: while BackPanel or DontTouchPanel is up,
    /// only what is drawn above it (cemeteryPanel and its cards, Yes, No, Close) takes a click or a drag.</summary>
    static bool UnderPanel(string name)
    {
        GameManager gm = GameManager.instance;
        if (gm == null) return false;
        // backPanel wins when both are up, and only its name is reported.
        GameObject panel = gm.backPanel.activeSelf ? gm.backPanel : gm.DontTouchPanal.activeSelf ? gm.DontTouchPanal : null;
        // cemeteryPanel is matched on the first part, so its cards such as cemeteryPanel/3 pass;
        // the button names must match whole.
        if (panel == null || name.Split('/')[0] == "cemeteryPanel" || name == "Yes" || name == "No" || name == "Close") return false;
        Out.WriteLine(name + " is under " + panel.name + ": nothing happens");
        return true;
    }

    /// <summary>
    /// Direct, active children with a CardController, in child order: the same test and order Show
    /// uses for numbering, so a zone/n printed by show finds the same card.
    /// </summary>
    static CardController[] Cards(Transform zone)
    {
        var cards = new List<CardController>();
        foreach (Transform child in zone)
            if (child.gameObject.activeSelf && child.GetComponent<CardController>() != null) cards.Add(child.GetComponent<CardController>());
        return cards.ToArray();
    }

    static void Click(GameObject target)
    {
        if (target == null) { Out.WriteLine("no such object"); return; }
        // Objects registered in Scenes.onClick are buttons: the stored handler runs only when the
        // Button is interactable, and pointer handlers are then not tried.
        if (Scenes.onClick.TryGetValue(target, out Action handler))
        {
            if (target.GetComponent<Button>().interactable) Handle(handler);
            return;
        }
        var data = new PointerEventData(null) { position = new Vector2(target.transform.position.x, target.transform.position.y) };
        // Handlers that read pointerCurrentRaycast or position see the clicked object and its
        // transform position.
        data.pointerCurrentRaycast.gameObject = target;
        foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target))
            Handle(() => h.OnPointerClick(data));
    }

    static void Drag(GameObject card, GameObject target)
    {
        if (card == null || target == null) { Out.WriteLine("no such object"); return; }
        var data = new PointerEventData(null) { pointerDrag = card, position = new Vector2(target.transform.position.x, target.transform.position.y) };
        data.pointerCurrentRaycast.gameObject = target;
        // Begin, drop and end run in that order inside one call, with no frame between them; the
        // drop position is the target's.
        foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(card)) Handle(() => h.OnBeginDrag(data));
        foreach (IDropHandler h in Handlers<IDropHandler>(target)) Handle(() => h.OnDrop(data));
        foreach (IEndDragHandler h in Handlers<IEndDragHandler>(card)) Handle(() => h.OnEndDrag(data));
    }

    /// <summary>
    /// GetComponentsInChildren also returns components of the children; the filter keeps only those
    /// on go itself.
    /// </summary>
    static List<T> Handlers<T>(GameObject go) => go.GetComponentsInChildren<T>().Where(h => ((Component)(object)h).gameObject == go).ToList();

    /// <summary>As Unity's event system: an exception in a handler is logged and the game goes on.</summary>
    static void Handle(Action handler)
    {
        // Debug.LogException reaches the listener set in the static constructor, so the exception
        // lands in Errors and is printed.
        try { handler(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    /// <summary>Each active object's enabled texts by path; a card as zone/n on one line.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Show(root, root.name, false, text);
        return text.ToString();
    }

    static void Show(GameObject go, string path, bool card, StringBuilder text)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeSelf) return;
        if (card)
        {
            // A card is not walked further: all its enabled, non-empty TMP texts, from any depth,
            // go on one line joined by " / ".
            var texts = go.GetComponentsInChildren<TextMeshProUGUI>().Where(t => t.enabled && t.text != "").Select(t => t.text);
            text.AppendLine(path + ": " + string.Join(" / ", texts));
            return;
        }
        TextMeshProUGUI own = go.GetComponent<TextMeshProUGUI>();
        if (own != null && own.enabled && own.text != "") text.AppendLine(path + ": " + own.text);
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null && image.sprite.name != null) text.AppendLine(path + ": [" + image.sprite.name + "]");
        InputField field = go.GetComponent<InputField>();
        // Input fields print even when empty, as "[]".
        if (field != null) text.AppendLine(path + ": [" + field.text + "]");
        int n = 0;
        foreach (Transform child in go.transform)
        {
            bool isCard = child.GetComponent<CardController>() != null && child.gameObject.activeSelf;
            // n grows only for active cards, so the numbers match Find; other children appear
            // under their own name.
            Show(child.gameObject, path + "/" + (isCard ? (++n).ToString() : child.name), isCard, text);
        }
    }
}

// The game's start: plays the engine's part. It builds the scene, runs frames at a fixed step and
// reads one command a line from standard input, then prints what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from text: each known command runs some frames, then the whole visible and
/// audible state is printed, along with what moved meanwhile.
/// </summary>
public static class Program
{
    public const float Step = 0.02f;
    const string Usage = "commands: look DX DY | press NAME | hold NAME | release NAME | key Escape | wait SECONDS | aim OBJECT | show   (buttons: Interact, Zoom, Quit)";

    public static void Main() {
        // Makes float.Parse and the F1 and F2 report formats use a dot for decimals on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        // One frame runs before the first report, so that report shows the scene after its first
        // frame, not as just built.
        Engine.Step(Step);
        Console.WriteLine(Usage);
        Console.WriteLine(Report(new Dictionary<Transform, Vector3>()));
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Positions of every transform are taken before the command runs. Objects created by
            // the command are not in this snapshot, so they are never listed as moved.
            var before = Object.FindObjectsOfType<Transform>().ToDictionary(t => t, t => t.position);
            if (!Run(w[0], w.Skip(1).ToArray())) { Console.WriteLine(Usage); continue; }
            Console.WriteLine(Report(before));
        }
    }

    // Carries out one command; false when it is not known.
    public static bool Run(string command, string[] args) {
        // The words are joined with single spaces, so aim can name objects such as "Headphones
        // Rest".
        string arg = string.Join(' ', args);
        switch (command) {
            case "look" when args.Length == 2:
                Input.mouseDelta = new Vector2(float.Parse(args[0]), float.Parse(args[1]));
                break;
            // The when clause covers both names. press releases the button again after one frame,
            // while hold leaves it down until a release command.
            case "press" or "hold" when args.Length == 1:
                Input.Press(arg);
                break;
            case "release" when args.Length == 1:
                Input.Release(arg);
                break;
            case "key" when arg == "Escape":
                Input.PressKey(KeyCode.Escape);
                break;
            // wait returns before the single frame below, which look, press, hold, release and key
            // each get.
            case "wait" when args.Length == 1:
                Wait(float.Parse(arg));
                return true;
            // Keeping the current field of view turns the view without zooming, and the 0.3 second
            // wait runs 15 frames.
            case "aim" when GameObject.Find(arg) != null:
                CameraController.Instance.LookAt(GameObject.Find(arg).transform, Camera.main.fieldOfView);
                Wait(0.3f);
                return true;
            case "show":
                return true;
            default:
                return false;
        }
        Engine.Step(Step);
        if (command == "press") Input.Release(arg);
        return true;
    }

    public static void Wait(float seconds) {
        // Half a step of slack absorbs float rounding. For 1 second, t runs from 0 to 0.98, which
        // is 50 frames, and a sum of fifty 0.02 steps that lands just under 1 cannot start a 51st.
        for (float t = 0; t < seconds - Step / 2; t += Step) Engine.Step(Step);
    }

    static string Report(Dictionary<Transform, Vector3> before) {
        var ui = UIManager.Instance;
        var cross = Crosshair.Instance.GetComponent<Image>();
        var codes = CodeManager.Instance;
        var player = Player.Instance;
        var lines = new List<string> {
            $"screen: title \"{ui.Title.text}\" alpha {ui.Title.color.a:F2}, black fade {ui.Fade.color.a:F2}",
            $"crosshair: {cross.sprite?.name} {cross.rectTransform.sizeDelta.x}x{cross.rectTransform.sizeDelta.y}{(cross.color.a == 0 ? " (hidden)" : "")}",
            $"view: field of view {Camera.main.fieldOfView:F1}, zoom bar {ui.ZoomBar.fillAmount:F2}",
            ui.DialoguePanel.activeSelf ? $"dialogue: \"{ui.DialogueText.text}\" in {ui.DialogueText.font?.name}" : "dialogue: hidden",
            "sound: " + string.Join("; ", Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying)
                .Select(s => $"{s.name} plays {s.clip.name} at {s.time:F2}s, volume {s.volume:F2}").DefaultIfEmpty("silence")),
            $"held: mouth {Held(player.Mouth)}, hand {Held(player.Hand)}, headphones {(Headphones.Instance.onHead ? "on head" : "on desk")}",
            "tabs: " + string.Join(", ", SwitchBoard.Instance.Lines.Select(l => $"{l.name} {(FlipFlopFlapBehaviour.FlipStates)l.Flipper.GetState()}")),
            $"orders: \"{codes.OrdersText.text}\"{(codes.apples.activeSelf ? " (apples)" : codes.oranges.activeSelf ? " (oranges)" : "")}",
        };
        // A transform counts as moved only when it lies more than 0.05 units from its snapshot
        // position. A transform that now compares equal to null is dropped.
        var moved = before.Where(p => p.Key != null && Vector3.Distance(p.Key.position, p.Value) > 0.05f).ToDictionary(p => p.Key, p => p.Value);
        // A child whose parent also moved is left out, so carrying the headphones lists them once,
        // and not their Rope and mesh children too.
        lines.Add("moved: " + string.Join("; ", moved.Where(p => p.Key.parent == null || !moved.ContainsKey(p.Key.parent))
            .Select(p => $"{p.Key.name} {p.Value} -> {p.Key.position}").DefaultIfEmpty("nothing")));
        return string.Join("\n", lines) + "\n";
    }

    static string Held(Transform spot) => spot.GetComponentInChildren<PlayerPickUp>()?.name ?? "nothing";
}

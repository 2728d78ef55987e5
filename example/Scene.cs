// Plays the part of the game's scene and assets: builds the desk, the player, the UI and the game
// data in code, each script set up as the inspector would, and wires the scene's events. Art and
// sound are blank placeholders: named sprites, fonts and materials, and clips with a length.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code. Everything hangs under one root object, which stays inactive
/// until every field and listener is in place.
/// </summary>
public static class Scene
{
    static Transform root;
    static readonly int Interactable = LayerMask.NameToLayer("Interactable");

    public static void Build() {
        Engine.Reset();
        root = new GameObject("Scene").transform;
        // While the root is inactive, Unity holds back Awake and Start for the components added
        // below until the root is activated at the end. So SwitchBoard, for example, wakes with
        // its Lines, Rooms and Data already set.
        root.gameObject.SetActive(false);

        var player = Obj("Player", new Vector3(0, 1, 0)).AddComponent<Player>();
        player.Headphone = Source(player.gameObject, null);
        player.Mouth = Obj("Mouth", new Vector3(0, 0.45f, 0.2f), player.transform).transform;
        player.Hand = Obj("Hand", new Vector3(0.3f, 0.3f, 0.5f), player.transform).transform;
        var eye = Obj("Main Camera", new Vector3(0, 0.6f, 0), player.transform);
        eye.AddComponent<Camera>();
        Source(eye, Clip("menu theme", 30), loop: true, playOnAwake: true);
        var cam = eye.AddComponent<CameraController>();
        cam.lookTarget = Obj("Look Target", new Vector3(0, 0.6f, 0), player.transform).transform;
        cam.rayLayers = LayerMask.GetMask("Default", "Interactable");
        cam.ZoomHitLayers = LayerMask.GetMask("Default");
        cam.zoom = Clip("zoom", 0.4f);

        var ui = Obj("Canvas", Vector3.zero).AddComponent<UIManager>();
        // The crosshair is created with a RectTransform and an Image, so Report can read its
        // Image. It is not made by Obj, so it is parented to the canvas by hand.
        var cross = new GameObject("Crosshair", typeof(RectTransform), typeof(Image)).AddComponent<Crosshair>();
        cross.transform.parent = ui.transform;
        (cross.crosshair, cross.holdable, cross.held) = (new Sprite { name = "crosshair" }, new Sprite { name = "holdable" }, new Sprite { name = "held" });
        cross.GetComponent<Image>().sprite = cross.crosshair;
        ui.Fade = Ui<Image>("Fade", ui.transform);
        ui.Fade.color = Color.black;
        ui.Title = Ui<Text>("Title", ui.transform);
        ui.Title.text = "SWITCHBOARD";
        ui.ZoomBar = Ui<Image>("Zoom Bar", ui.transform);
        ui.DialoguePanel = Obj("Dialogue", Vector3.zero, ui.transform);
        ui.DialoguePanel.SetActive(false);
        ui.DialogueText = Ui<Text>("Dialogue Text", ui.DialoguePanel.transform);
        var codes = Obj("Orders", Vector3.zero, ui.transform).AddComponent<CodeManager>();
        codes.OrdersText = Ui<Text>("Orders Text", codes.transform);
        codes.apples = Ui<Image>("Apples", codes.transform).gameObject;
        codes.oranges = Ui<Image>("Oranges", codes.transform).gameObject;
        // Both order pictures start hidden, so the orders line shows no "(apples)" or "(oranges)"
        // until one of them is switched on.
        codes.apples.SetActive(false);
        codes.oranges.SetActive(false);

        // The desk is made with Obj, not Thing, so it keeps the default layer. That puts it in the
        // camera's Default masks but not on Interactable.
        Box(Obj("Desk", new Vector3(0, 0.4f, 0.8f)), new Vector3(2, 0.8f, 0.8f));
        // The AudioSource is added before Radio, so Radio's Awake finds it. It plays from the
        // start at volume 0.
        Source(Obj("Radio", new Vector3(0.9f, 0.95f, 1.1f)), Clip("radio", 60), loop: true, playOnAwake: true, volume: 0).gameObject.AddComponent<Radio>();

        var phones = Thing("Headphones", new Vector3(-0.6f, 0.88f, 0.7f), 0.25f);
        phones.AddComponent<Rigidbody>();
        var phonesMesh = Obj("Headphones Mesh", Vector3.zero, phones.transform).AddComponent<MeshRenderer>();
        var headphones = phones.AddComponent<Headphones>();
        // The rest sits where the headphones start and becomes their origin. Its collider starts
        // disabled, and interacting with it forwards to headphones.Interact.
        var rest = Thing("Headphones Rest", phones.transform.position, 0.3f);
        rest.GetComponent<Collider>().enabled = false;
        rest.AddComponent<EventOnInteract>().onInteract.AddListener(headphones.Interact);
        headphones.origin = rest.transform;
        headphones.rope = Obj("Rope", Vector3.zero, phones.transform).AddComponent<UltimateRope>();
        headphones.ropeStart = Obj("Rope Start", new Vector3(-0.4f, 0.82f, 1.1f)).transform;

        var board = Obj("Switchboard", new Vector3(0, 1, 1.15f)).AddComponent<SwitchBoard>();
        board.JackRest = Obj("Jack Rest", new Vector3(0.45f, -0.15f, -0.25f), board.transform).transform;
        // The jack is made under the root, not the board, at the rest's world position: the
        // board's (0, 1, 1.15) plus (0.45, -0.15, -0.25) gives (0.45, 0.85, 0.9).
        board.Jack = Obj("Jack", board.JackRest.position).transform;
        board.Lines = new PhoneLinePin[4];
        AudioClip plug = Clip("plug", 0.2f), buzz = Clip("buzz", 1), flap = Clip("flap", 0.3f);
        // Pins are spaced 0.2 apart at x -0.3, -0.1, 0.1 and 0.3, each with its tab 0.1 below it.
        // Every pin shares the plug and buzz clips but gets its own static font.
        for (int i = 0; i < 4; i++) {
            var pin = Thing($"Line {i + 1}", new Vector3(-0.3f + 0.2f * i, 0.1f, 0), 0.08f, board.transform).AddComponent<PhoneLinePin>();
            (pin.sfx, pin.deadLine, pin.deadFont) = (Source(pin.gameObject, plug), buzz, new Font { name = "static" });
            pin.Flipper = Thing($"Tab {i + 1}", new Vector3(-0.3f + 0.2f * i, 0, 0), 0.08f, board.transform).AddComponent<FlipFlopFlapBehaviour>();
            pin.Flipper.Flap = Obj("Flap", Vector3.zero, pin.Flipper.transform);
            board.Lines[i] = pin;
        }
        // SwitchBoard puts profile i in room i modulo 2, so Ada and Clara go to Room A and Boris
        // to Room B.
        board.Rooms = new[] { Room("Room A", new Vector3(-4, 0, 14)), Room("Room B", new Vector3(4, 0, 14)) };
        board.Data = Profiles();

        Thing("Lamp", new Vector3(-0.9f, 0.9f, 1.1f), 0.15f).AddComponent<DoSomethingWhenYouInteract>();
        var coin = Thing("Coin", new Vector3(-0.2f, 0.81f, 0.5f), 0.04f);
        coin.AddComponent<Rigidbody>().isKinematic = true;
        coin.AddComponent<Loot>();
        Pickup("Pencil", new Vector3(0.3f, 0.82f, 0.6f), PlayerPickUp.Loca.Mouth);
        Pickup("Mug", new Vector3(0.6f, 0.86f, 0.7f), PlayerPickUp.Loca.Hand);

        var lid = Thing("Lid", new Vector3(-0.95f, 0.86f, 0.6f), 0.2f).AddComponent<Rotate>();
        (lid.targetRotation, lid.speed, lid.sounds) = (new Vector3(-80, 0, 0), 0.5f, new[] { Clip("creak", 0.5f) });
        lid.source = Source(lid.gameObject, null);
        var drawer = Thing("Drawer", new Vector3(0.6f, 0.65f, 0.42f), 0.2f).AddComponent<Slide>();
        (drawer.targetPostion, drawer.speed) = (new Vector3(0.6f, 0.65f, 0.1f), 0.4f);
        drawer.source = Source(drawer.gameObject, Clip("slide", 0.4f));
        var bell = Thing("Bell", new Vector3(0.85f, 0.85f, 0.5f), 0.1f).AddComponent<SoundOnInteract>();
        bell.source = Source(bell.gameObject, bell.clip = Clip("ding", 1));

        // onInteract runs its listeners in the order they were added: set the orders, turn the
        // camera to the folder at field of view 40, hide the crosshair, play the paper sound.
        // onToggleBack shows the crosshair again and stops the sound.
        var folder = Thing("Folder", new Vector3(0, 0.81f, 0.55f), 0.2f).AddComponent<EventOnInteract>();
        (folder.Toggle, folder.sounds) = (true, new[] { Clip("paper", 0.5f) });
        folder.source = Source(folder.gameObject, null);
        folder.onInteract.AddListener(() => codes.SetupOrders("meet the courier at dawn"));
        folder.onInteract.AddListener(() => cam.LookAt(folder.transform, 40));
        folder.onInteract.AddListener(() => cross.Hide(true));
        folder.onInteract.AddListener(folder.Play);
        folder.onToggleBack.AddListener(() => cross.Hide(false));
        folder.onToggleBack.AddListener(folder.Stop);

        // The bin is a 3 by 0.6 by 3 trigger spanning x -1.5 to 1.5 and z 1.9 to 4.9. It sits on
        // Ignore Raycast, which neither camera mask includes, so the camera's rays pass through
        // it.
        var bin = Box(Obj("Bin", new Vector3(0, 0.3f, 3.4f)), new Vector3(3, 0.6f, 3));
        (bin.isTrigger, bin.gameObject.layer) = (true, LayerMask.NameToLayer("Ignore Raycast"));
        var binEvent = bin.gameObject.AddComponent<EventOnTrigger>();
        // Entering the trigger sets the second orders and rings the bell.
        binEvent.onTrigger.AddListener(() => codes.SetupOrders("burn the letters", true));
        binEvent.onTrigger.AddListener(bell.Interact);

        root.gameObject.SetActive(true);
    }

    /// <summary>
    /// The comrade template sits under an inactive holder, so it never runs on its own. The copies
    /// SwitchBoard makes with Instantiate have no parent and come out active.
    /// </summary>
    static ComradeProfiles Profiles() {
        var data = ScriptableObject.CreateInstance<ComradeProfiles>();
        var assets = Obj("Assets", Vector3.zero);
        assets.SetActive(false);
        var prefab = data.ComradePrefab = Obj("Comrade", Vector3.zero, assets.transform);
        var comrade = prefab.AddComponent<Comrade>();
        comrade.BodyMesh = Obj("Body", new Vector3(0, 0.6f, 0), prefab.transform).AddComponent<MeshRenderer>();
        comrade.HeadMesh = Obj("Head", new Vector3(0, 1.5f, 0), prefab.transform).AddComponent<MeshRenderer>();
        (data.MaleMaterial, data.FemaleMaterial) = (new Material { name = "male" }, new Material { name = "female" });

        // Countries is indexed by the enum value, so it must already have at least four slots.
        // Every country gets two Hello lines to pick from and one line for each other stage.
        foreach (Country c in Enum.GetValues<Country>()) {
            data.Countries[(int)c] = new CountryInfo {
                _Origin = c, CountryFont = new Font { name = $"{c} type" },
                Hello = new[] { Line($"{c} hello", 1.5f), Line($"{c} greeting", 2) },
                Introduction = new[] { Line($"{c} introduction", 2) },
                FollowUp1 = new[] { Line($"{c} follow-up one", 2) },
                FollowUp2 = new[] { Line($"{c} follow-up two", 2) },
                SignOff = new[] { Line($"{c} sign-off", 1) },
            };
        }
        // A call lasts the sum of its stages. For Ada that is Hello at 1.5 or 2, then 2, 2, 3, 2,
        // 2 and 1, so 13.5 or 14 seconds at the phone.
        data.profiles = new[] {
            Profile("Ada", false, new Color(0.8f, 0.2f, 0.2f), Country.North),
            Profile("Boris", true, new Color(0.2f, 0.4f, 0.9f), Country.East),
            Profile("Clara", false, new Color(0.2f, 0.7f, 0.3f), Country.South),
        };
        return data;
    }

    static ComradeProfile Profile(string name, bool male, Color color, Country origin) => new ComradeProfile {
        name = name, male = male, color = color, _Origin = origin,
        LeadInHint = Line($"{name}: the weather turns", 2), MainHint = Line($"{name}: the parcel moves tonight", 3),
    };

    /// <summary>
    /// The text doubles as the clip name, so the report's sound line shows which line is playing.
    /// </summary>
    static Dialogue Line(string text, float seconds) => new Dialogue { clip = Clip(text, seconds), text = text };

    /// <summary>
    /// Clips are mono at 1000 samples a second, so the length in seconds matches: 0.4 seconds gives
    /// 400 samples. The cast truncates, which matters only below a millisecond.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    /// <summary>
    /// Positions are local to the parent, which defaults to the root. Mouth at (0, 0.45, 0.2) under
    /// the player at (0, 1, 0) ends up at (0, 1.45, 0.2) in the world.
    /// </summary>
    static GameObject Obj(string name, Vector3 at, Transform parent = null) {
        var g = new GameObject(name);
        g.transform.parent = parent ?? root;
        g.transform.localPosition = at;
        return g;
    }

    static T Ui<T>(string name, Transform parent) where T : Graphic {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent;
        return g.AddComponent<T>();
    }

    static BoxCollider Box(GameObject g, Vector3 size) {
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>
    /// Every interactable object is a cube collider of side size on the Interactable layer, so the
    /// camera's rayLayers can reach it.
    /// </summary>
    static GameObject Thing(string name, Vector3 at, float size, Transform parent = null) {
        var g = Obj(name, at, parent);
        g.layer = Interactable;
        Box(g, Vector3.one * size);
        return g;
    }

    static AudioSource Source(GameObject g, AudioClip clip, bool loop = false, bool playOnAwake = false, float volume = 1) {
        var s = g.AddComponent<AudioSource>();
        (s.clip, s.loop, s.playOnAwake, s.volume) = (clip, loop, playOnAwake, volume);
        return s;
    }

    static Room Room(string name, Vector3 at) => Obj(name, at).AddComponent<Room>();

    static void Pickup(string name, Vector3 at, PlayerPickUp.Loca placement) {
        var g = Thing(name, at, 0.1f);
        // The pickup is kinematic, so it stays on the desk until picked up. The offset puts it 0.1
        // forward of the mouth or hand spot, where Player.Hold sets its local position.
        g.AddComponent<Rigidbody>().isKinematic = true;
        var p = g.AddComponent<PlayerPickUp>();
        (p.placement, p._PlacementOffset) = (placement, new Vector3(0, 0, 0.1f));
        p.source = Source(g, Clip("grab", 0.3f));
    }
}

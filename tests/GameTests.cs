// Drives the game as the start does: the example's scene, frames and typed commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share the static engine state and the singletons reached through Instance, which is
/// why the assembly turns off parallel runs; xUnit builds a new instance per test, so the
/// constructor rebuilds the scene each time.
/// </summary>
public class GameTests
{
    // Each test starts past the title: the first press has unlocked the view.
    public GameTests() { Scene.Build(); Random.InitState(1); Do("press Interact"); }

    static void Do(params string[] commands) {
        foreach (var c in commands) Assert.True(Program.Run(c.Split(' ')[0], c.Split(' ')[1..]));
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static Transform Cam => CameraController.Instance.transform;
    static UIManager UI => UIManager.Instance;
    static CodeManager Codes => CodeManager.Instance;
    static Image Cross => Crosshair.Instance.GetComponent<Image>();
    /// <summary>
    /// Gives the clip name only while the source is playing, and null when the object has no
    /// AudioSource or it is stopped.
    /// </summary>
    static string Playing(string name) => Get<AudioSource>(name) is { isPlaying: true } s ? s.clip.name : null;
    /// <summary>
    /// MathF.Round rounds halves to the even integer, so 0.5 gives 0 and 1.5 gives 2.
    /// </summary>
    static int Round(float f) => (int)System.MathF.Round(f);
    /// <summary>
    /// A distance under 0.01 counts as equal; the message prints both vectors when it fails.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 0.01f, $"{a} {b}");

    [Fact]
    public void TitleWaitsForTheFirstPressThenCrossfadesIntoTheRadio() {
        // Building again discards the constructor's first press, so this test sees the title
        // before any input.
        Scene.Build();
        Do("wait 4", "look 10 0");
        Assert.True(UI.Fade.color.a == 0 && Player.Instance.locked && Cam.forward.z == 1);
        Do("press Zoom", "wait 1.5");
        Assert.False(Player.Instance.locked || CameraController.Instance.locked);
        Assert.Equal((0f, 1f, 0f), (UI.Title.color.a, Radio.Instance._Source.volume, Get<AudioSource>("Main Camera").volume));
    }

    [Fact]
    public void MouseTurnsTheViewAndPitchStopsAt80() {
        Do("look 10 200");
        // localEulerAngles reports angles in 0 to 360, so a pitch stopped at -80 reads as 280.
        Assert.Equal((10, 280), (Round(Cam.localEulerAngles.y), Round(Cam.localEulerAngles.x)));
        GameObject.Find("Lamp").transform.position = new Vector3(0, 2.6f, 1);
        Do("aim Lamp", "look 0 0");
        // 315 is -45 in the same 0 to 360 range.
        Assert.Equal(315, Round(Cam.localEulerAngles.x));
    }

    [Fact]
    public void AimingSwitchesTheCrosshair() {
        Do("aim Bell");
        Assert.Equal(("holdable", 40f), (Cross.sprite.name, Cross.rectTransform.sizeDelta.x));
        Do("press Interact");
        Assert.Equal("held", Cross.sprite.name);
        Do("look 0 60");
        Assert.Equal(("crosshair", 16f), (Cross.sprite.name, Cross.rectTransform.sizeDelta.x));
    }

    [Fact]
    public void PicksUpToMouthAndHandRefusesATakenSpotThrowsOnAMissAndPutsBack() {
        Do("aim Pencil", "press Interact", "aim Mug");
        var (pencil, mug) = (Get<PlayerPickUp>("Pencil"), Get<PlayerPickUp>("Mug"));
        // Forcing the mug to the mouth, where the pencil already sits, must be refused without the
        // grab sound.
        mug.placement = PlayerPickUp.Loca.Mouth;
        Do("press Interact");
        Assert.Null(Playing("Mug"));
        mug.placement = PlayerPickUp.Loca.Hand;
        Do("press Interact");
        Assert.Equal((Player.Instance.Mouth, Player.Instance.Hand, "grab"), (pencil.transform.parent, mug.transform.parent, Playing("Mug")));
        // Looking 60 down points away from any close object, so the press throws the mug instead
        // of placing it.
        Do("look 0 60", "press Interact", "wait 0.3");
        Assert.True(mug.transform.parent == null && mug.transform.position.z > 1.5f && !mug.GetComponent<Rigidbody>().isKinematic);
        Do("aim Pencil", "press Interact");
        Near(new Vector3(0.3f, 0.82f, 0.6f), pencil.transform.position);
        Assert.False(pencil.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void ZoomTargetsDependOnACloseHit() {
        Do("look 0 60", "hold Zoom", "wait 1");
        // At 20 degrees, with no close hit, the sensitivity drops to 0.1 and the zoom bar empties;
        // with the desk hit the targets become 120, 0.5 and 1.
        Assert.Equal((20, 0.1f, 0), (Round(Camera.main.fieldOfView), CameraController.Instance.Sensitivity, Round(UI.ZoomBar.fillAmount)));
        Assert.Null(Playing("Main Camera"));
        Do("release Zoom", "aim Desk", "hold Zoom");
        Assert.Equal("zoom", Playing("Main Camera"));
        Do("wait 1");
        Assert.Equal((120, 0.5f, 1), (Round(Camera.main.fieldOfView), CameraController.Instance.Sensitivity, Round(UI.ZoomBar.fillAmount)));
    }

    [Fact]
    public void QuitAndEscapeEndTheGame() {
        Do("press Quit");
        Assert.True(Engine.quit);
        Scene.Build();
        Do("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlugListenWithHeadphonesAndUnplug() {
        Do("aim Line 1", "press Interact", "wait 0.3");
        Near(At("Line 1"), At("Jack"));
        Assert.False(UI.DialoguePanel.activeSelf);
        Do("aim Headphones", "press Interact", "wait 0.4");
        Assert.Equal((Cam, SwitchBoard.Instance.Lines[0].lineLoop, "North type"), (Get<Transform>("Headphones").parent, UI.DialogueText.text, UI.DialogueText.font.name));
        Do("aim Headphones Rest", "press Interact", "wait 0.4", "aim Line 1", "press Interact", "wait 0.3");
        Assert.False(UI.DialoguePanel.activeSelf || Player.Instance.Headphone.isPlaying);
        Near(At("Jack Rest"), At("Jack"));
    }

    [Fact]
    public void CallsRunThroughTheirStagesThenGoDead() {
        Do("aim Line 1", "press Interact");
        var heard = new System.Collections.Generic.List<string>();
        // Steps 800 frames of Program.Step, recording each change of headphone clip; Skip(1) drops
        // the clip that was loaded before recording began.
        for (int i = 0; i < 800; i++, Engine.Step(Program.Step))
            if (heard.LastOrDefault() != Player.Instance.Headphone.clip.name) heard.Add(Player.Instance.Headphone.clip.name);
        Assert.Equal(new[] { "North introduction", "Ada: the weather turns", "Ada: the parcel moves tonight",
            "North follow-up one", "North follow-up two", "North sign-off", "buzz" }, heard.Skip(1));
        var line = SwitchBoard.Instance.Lines[3];
        // After the call ends, the fourth line holds the buzz loop, the matching text and the
        // static font.
        Assert.Equal(("buzz", "~~~~~ buzz ~~~~~", "static"), (line.phoneLoop.name, line.lineLoop, line._myFont.name));
    }

    [Fact]
    public void ComradesKeepTheirColoursAndWaitAtThePhone() {
        var (ada, boris) = (Get<Comrade>("Ada"), Get<Comrade>("Boris"));
        Assert.Equal((0.8f, "female", 0.2f, "male"), (ada.BodyMesh.material.color.r, ada.HeadMesh.material.name, boris.HeadMesh.material.color.r, boris.BodyMesh.material.name));
        Vector3 start = ada.transform.position;
        Do("wait 12");
        Assert.Equal(start.z, ada.transform.position.z);
        Do("wait 8");
        Assert.True(Vector3.Distance(start, ada.transform.position) > 0.5f);
    }

    [Fact]
    public void TabsTurnThroughThreeStatesAndIgnorePressesWhileTurning() {
        var tab = SwitchBoard.Instance.Lines[0].Flipper;
        // The second press comes while the tab is still turning, so the state advances one step
        // only.
        Do("aim Tab 1", "press Interact", "press Interact");
        Assert.Equal((int)FlipFlopFlapBehaviour.FlipStates.Marked, tab.GetState());
        Do("wait 0.3", "press Interact", "wait 0.3");
        Assert.Equal((int)FlipFlopFlapBehaviour.FlipStates.Comrade, tab.GetState());
        Near(Vector3.up, tab.Flap.transform.rotation * Vector3.up);
    }

    [Fact]
    public void TheFolderTogglesOrdersViewAndCrosshairOrFiresOnce() {
        Do("aim Folder", "press Interact", "wait 0.3");
        Assert.Equal(("NFFU UIF DPVSJFS BU EBXO", true, 0f, "paper"), (Codes.OrdersText.text, Codes.oranges.activeSelf, Cross.color.a, Playing("Folder")));
        Near((At("Folder") - Cam.position).normalized, Cam.forward);
        Do("press Interact");
        Assert.Equal((1f, null), (Cross.color.a, Playing("Folder")));
        // Clearing source also checks that the folder works with no audio source.
        Get<EventOnInteract>("Folder").fireOnce = true;
        Get<EventOnInteract>("Folder").source = null;
        Do("press Interact", "press Interact");
        Assert.Equal(0f, Cross.color.a);
    }

    [Fact]
    public void CaesarShiftWrapsWithinCaseAndSkipsOtherCharacters() {
        // One step forward turns Z into A and z into a, one step back turns A into Z and a into z,
        // and the punctuation, space and digit pass unchanged.
        Assert.Equal(("Aa!", "Zz 1"), (Codes.CalculateOrange("Zz!"), Codes.CalculateApple("Aa 1")));
    }

    [Fact]
    public void LootShrinksAndGoesOnce() {
        Do("aim Coin", "press Interact");
        var body = Get<Rigidbody>("Coin");
        body.isKinematic = false;
        // A second Interact on loot already taken must leave the body as it was.
        body.GetComponent<Loot>().Interact();
        Assert.False(body.isKinematic);
        // The coin is gone once its shrink ends and the Destroy it queued has run at the end of a
        // step.
        Do("wait 0.14");
        Assert.Null(GameObject.Find("Coin"));
    }

    [Fact]
    public void RotateLocksForItsTurnAndOneShotStaysOpen() {
        Do("aim Lid", "press Interact", "press Interact", "wait 0.5");
        var lid = Get<Rotate>("Lid");
        Assert.True(lid.transform.forward.y > 0.98f);
        // With no audio source the lid must still turn back to level.
        lid.source = null;
        Do("press Interact", "wait 0.6");
        Near(Vector3.forward, lid.transform.forward);
        // A one-shot lid stays open: the two later presses leave it pointing up.
        lid.OneShot = true;
        Do("press Interact", "wait 0.6", "press Interact", "wait 0.6");
        Assert.True(lid.transform.forward.y > 0.98f);
    }

    [Fact]
    public void DrawerSlidesOutAndBack() {
        Do("aim Drawer", "press Interact");
        Assert.Equal("slide", Playing("Drawer"));
        Do("wait 0.4");
        // The drawer's z is compared to 3 decimal places after sliding out and again after sliding
        // back.
        Assert.Equal(0.1f, At("Drawer").z, 3);
        Get<Slide>("Drawer").source = null;
        Do("aim Drawer", "press Interact", "wait 0.4");
        Assert.Equal(0.42f, At("Drawer").z, 3);
    }

    [Fact]
    public void TheBinFiresOnceWhenSomethingFallsIn() {
        Do("aim Mug", "press Interact", "aim Room A", "press Interact", "wait 0.5");
        Assert.Equal(("ATQM SGD KDSSDQR", true, "ding"), (Codes.OrdersText.text, Codes.apples.activeSelf, Playing("Bell")));
        // Clearing the text and calling Interact again shows the bin does not fire a second time.
        Codes.OrdersText.text = "";
        Get<EventOnTrigger>("Bin").Interact();
        Assert.Equal("", Codes.OrdersText.text);
    }

    [Fact]
    public void LockingAndIgnoringTheNextPressBlockInput() {
        Do("aim Bell");
        // While locked, neither the look nor the press may reach the player or ring the bell.
        CameraController.Instance.SetLocked(true);
        Do("look 30 0", "press Interact");
        Assert.True(Player.Instance.locked && Playing("Bell") == null);
        CameraController.Instance.SetLocked(false);
        // Only the very next press is swallowed; the one after rings the bell.
        CameraController.Instance.IgnoreInteractNextFrame();
        Do("press Interact");
        Assert.Null(Playing("Bell"));
        Do("press Interact");
        Assert.Equal("ding", Playing("Bell"));
    }

    [Fact]
    public void OneLineAtATimeAndReplugResumes() {
        var phone = Player.Instance.Headphone;
        Do("aim Line 4", "press Interact", "wait 0.5");
        float heard = phone.time;
        Do("aim Line 1", "press Interact");
        Assert.Equal(SwitchBoard.Instance.Lines[0].phoneLoop, phone.clip);
        Do("aim Line 4", "press Interact");
        Assert.True(phone.isPlaying && phone.clip.name == "buzz");
        // The buzz runs on while another line is heard, so its time, wrapped by Mathf.Repeat into
        // 0 to 1, is matched to 2 decimals.
        Assert.Equal(Mathf.Repeat(heard + 0.62f, 1), phone.time, 2);
    }
}

/*
 * Drives the visit scene through xUnit facts. Each test sets the static plane-tracking feature
 * points, loads the scene, then aims the camera and taps the trigger or calls the scene manager's
 * handlers directly. It asserts on which children are active, on label texts and on which audio
 * sources play. Shared statics such as featurePoints, AudioListener.volume and
 * Global.Instance.isChinese are set before loading so the scene reads them on start.
 */
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VisitTests : Play
{
    /// <summary>
    /// Looked up on each access, so after a reload it yields the new manager rather than a stale
    /// one.
    /// </summary>
    static VisitSceneManager Visit { get { return VisitSceneManager.instance; } }

    static void Start(int points = 0)
    {
        // The progress tests show the label is capped by this count: 5 points read "5%" and 40
        // read "40%".
        HVRPlaneTracking.featurePoints = new Vector3[points];
        Load("VisitScene");
        Frames(1);
    }

    /// <summary>
    /// Tests activeSelf, the object's own flag, not whether its parents are active too.
    /// </summary>
    static bool Shown(string name) { return Obj("VisitSceneManager/" + name).activeSelf; }

    static string Say(string name) { return Get<Text>("VisitSceneManager/" + name).text; }

    static AudioSource Sound(string name) { return Get<AudioSource>("AudioManager/" + name); }

    void Click(float x, float y, float z)
    {
        // Setting forward turns the camera to face along the given direction, so (5, 0, 8) works
        // without normalizing.
        Obj("HvrCamera").transform.forward = new Vector3(x, y, z);
        Tap(Right, ButtonType.Trigger);
    }

    [Fact]
    public void VisitScenePlays()
    {
        // Zeroed first so the later check that it equals 1 proves loading the scene restores it.
        AudioListener.volume = 0;
        Start(5);
        Assert.True(Shown("TeachMode") && Shown("Mute") && Sound("audio_VisitBG").isPlaying);
        Assert.False(Shown("QuitPanel") || Shown("QuitImage") || Shown("ClickImage") || Shown("HitPlane") || Shown("Unmute") || Shown("TurtleImage"));
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("Look around slowly to find a plane", Say("TrackPlane"));
        Frames(10);
        Assert.Equal("5%", Say("ProgressBar/Progress"));
        Visit.TrackingPlane();
        Assert.True(Shown("HitPlane") && !Shown("TrackPlane"));
        Visit.CloseUI();
        Assert.True(Shown("ClickImage") && !Shown("ProgressBar") && !Shown("HitPlane"));
        // Five seconds are enough for the tutorial overlay to hide itself.
        Seconds(5);
        Assert.False(Shown("TeachMode"));

        Click(0, 0, 1);
        Assert.True(Shown("TurtleImage") && Sound("audio_Button01").isPlaying);
        Assert.Equal("Turtle", Say("TurtleImage/Name"));
        Visit.CloseShowImage();
        Assert.True(!Shown("TurtleImage") && Sound("audio_Button02").isPlaying);

        Visit.CloseSoundBtn();
        Assert.True(AudioListener.volume == 0 && Shown("Unmute") && !Shown("Mute"));
        Visit.OpenSoundBtn();
        Assert.True(AudioListener.volume == 1 && Shown("Mute") && !Shown("Unmute"));

        Visit.BackBtn();
        Assert.True(Shown("QuitPanel"));
        Visit.CancleBtn();
        Assert.False(Shown("QuitPanel"));
        Visit.BackBtn();
        Visit.QuitBtn();
        Assert.True(Shown("QuitImage") && Sound("audio_Quit").isPlaying);
        Frames(1);
        Assert.Equal(0, Count("VisitSceneManager"));
        Assert.Equal(1, Count("LoadFlag"));
    }

    [Fact]
    public void InfoPanelIsPlacedAheadOfTheView()
    {
        Start();
        Transform panel = Obj("VisitManager/FishInfoPanel").transform;
        Click(0, 0, 1);
        Near(new Vector3(0, 3, 11), panel.position);
        Click(5, 0, 8);
        Vector3 view = new Vector3(5, 0, 8).normalized;
        // The panel sits 11 units along the flattened view and 3 up; for (5, 0, 8) that is about
        // (5.83, 3, 9.33).
        Near(new Vector3(view.x * 11, 3, view.z * 11), panel.position);
        Near(view, panel.forward);
        Near(Vector3.up, panel.up);
        Obj("Shark(Clone)").transform.position = new Vector3(5, -3.4f, 8);
        // With the view pitched down, the panel still keeps height 3, stays upright and faces the
        // level view.
        Click(5, -5, 8);
        Assert.Equal(3, panel.position.y);
        Near(Vector3.up, panel.up);
        Near(view, panel.forward);
    }

    [Fact]
    public void ProgressStopsAtThePointsAndAt99()
    {
        Start(40);
        Frames(60);
        Assert.Equal("40%", Say("ProgressBar/Progress"));
        // 150 points exceed 100, yet the label stops at 99% until a plane is tracked.
        HVRPlaneTracking.featurePoints = new Vector3[150];
        Frames(1);
        Assert.Equal("99%", Say("ProgressBar/Progress"));
        Assert.Equal(0.99f, Get<Slider>("VisitSceneManager/ProgressBar").value, 3);
        Visit.TrackingPlane();
        Frames(1);
        Assert.Equal(1, Get<Slider>("VisitSceneManager/ProgressBar").value);
        Assert.Contains("100%", Say("ProgressBar/Progress"));
    }

    [Fact]
    public void ShortFishNamesMatchNoCard()
    {
        Start();
        Click(0, 0, 1);
        // Once "(Clone)" is dropped from the name, the next click finds no card and logs no error.
        Obj("Turtle(Clone)").name = "Turtle";
        // Stopped so that any new playback shows a fresh click was handled.
        Sound("audio_Button01").Stop();
        Assert.Equal("", Errors(() => Click(0, 0, 1)));
        Assert.False(Shown("TurtleImage") || Sound("audio_Button01").isPlaying);
    }

    [Fact]
    public void NoCardWhileQuitPanelIsOpen()
    {
        Start();
        Click(0, 0, 1);
        // With the quit panel open, the following click on the shark must open no card.
        Visit.BackBtn();
        Sound("audio_Button01").Stop();
        Click(5, 0, 8);
        Assert.False(Shown("SharkImage") || Shown("TurtleImage") || Sound("audio_Button01").isPlaying);
    }

    [Fact]
    public void ResetTrackingReloadsWithoutTutorial()
    {
        Start(150);
        // Kept so the reload can be proven by comparing it with the new instance.
        VisitSceneManager first = Visit;
        first.TrackingPlane();
        first.RemoveBeginTracking();
        Frames(2);
        Assert.NotSame(first, Visit);
        Assert.Equal("99%", Say("ProgressBar/Progress"));
        Assert.False(Shown("TeachMode"));
    }

    [Fact]
    public void ChineseTexts()
    {
        // Set before loading so the scene builds its texts in Chinese.
        Global.Instance.isChinese = true;
        Start();
        Assert.Equal("请缓慢环顾四周寻找平面", Say("TrackPlane"));
        Assert.Equal("退出", Say("QuitPanel/Quit"));
        Assert.Equal("海龟", Say("TurtleImage/Name"));
    }
}

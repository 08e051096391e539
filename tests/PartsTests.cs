using HVRCORE;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Play
{
    static void Game()
    {
        Load("GameScene");
        Frames(1);
    }

    static Keyboard Keys { get { return Get<Keyboard>("Keyboard"); } }

    static string Typed { get { return Get<InputField>("Keyboard/Board/Input").text; } }

    /// <summary>
    /// The animator on Controller/ControllerRight or ControllerLeft, whose float parameters are
    /// read as button and stick state.
    /// </summary>
    static Animator Model(string hand) { return Get<Animator>("Controller/Controller" + hand); }

    [Fact]
    public void NameIsTypedAndSent()
    {
        UseServers();
        Game();
        foreach (string key in new[] { "b", "o", "b" }) Keys.ClickKeyBoard(key);
        Assert.Equal("bob", Typed);
        Keys.Ok();
        Frames(1);
        Assert.Equal("bob", PlayerPrefs.GetString("userName"));
        Assert.True(Obj("RankPanel").activeSelf);
        Assert.Equal(1, Count("Board"));
        Seconds(1.1f);
        Assert.Equal(0, Count("Board"));
    }

    [Fact]
    public void EmptyNameIsRefused()
    {
        UseServers();
        Game();
        Assert.Contains("400", Errors(() => { Keys.Ok(); Seconds(2); }));
        Assert.False(Obj("RankPanel").activeSelf);
        Assert.Equal(1, Count("Board"));
    }

    [Fact]
    public void OneFailedPostKeepsTheRankShut()
    {
        UseServers();
        Game();
        Keys.updateInfoUrl1 = "http://127.0.0.1:" + FreePort() + "/users/update_user";
        Keys.ClickKeyBoard("a");
        Assert.NotEqual("", Errors(() => { Keys.Ok(); Frames(2); }));
        Assert.False(Obj("RankPanel").activeSelf);
    }

    [Fact]
    public void SpecialKeys()
    {
        Game();
        // Backspace on empty text leaves it empty. With CapsLock on, a gives A; after turning it
        // off, b and c stay lower case, giving Abc.
        Keys.ClickKeyBoard("Backspace");
        Assert.Equal("", Typed);
        Keys.ClickKeyBoard("CapsLock");
        Assert.Equal("caps_on", Get<Image>("Keyboard/Board/CapsIcon").sprite.name);
        Keys.ClickKeyBoard("a");
        Keys.ClickKeyBoard("CapsLock");
        Assert.Equal("caps_off", Get<Image>("Keyboard/Board/CapsIcon").sprite.name);
        Keys.ClickKeyBoard("b");
        Keys.ClickKeyBoard("c");
        Assert.Equal("Abc", Typed);
        Keys.ClickKeyBoard("Backspace");
        Assert.Equal("Ab", Typed);
        Keys.ClickKeyBoard("Clear");
        Assert.Equal("", Typed);
    }

    [Fact]
    public void EnterMakesACapitalisedLetterName()
    {
        Game();
        Keys.ClickKeyBoard("x");
        // Each of 200 Enter presses must leave a capital letter followed by at least one more
        // letter.
        for (int i = 0; i < 200; i++)
        {
            Keys.ClickKeyBoard("Enter");
            Assert.Matches("^[A-Z][A-Za-z]+$", Typed);
        }
    }

    [Fact]
    public void LicenceIsRefusedAndFlagIsKept()
    {
        UseServers();
        Load("UIScene");
        Frames(2);
        Assert.True(Engine.HasQuit);
        Load("GameScene");
        Assert.Equal(1, Count("LoadFlag"));
    }

    [Fact]
    public void LicenceServerDownIsLogged()
    {
        string port = System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        string url = LoadFlag.Url_1;
        System.Environment.SetEnvironmentVariable("GAME_SERVER_PORT", FreePort().ToString());
        try
        {
            Load("UIScene");
            Assert.Contains("127.0.0.1", Errors(() => Frames(2)));
            Assert.False(Engine.HasQuit);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port);
            LoadFlag.Url_1 = url;
        }
    }

    [Fact]
    public void TurnBannerFadesInHoldsAndFadesOut()
    {
        Game();
        CanvasGroup banner = Get<CanvasGroup>("TurnBanner");
        // After 19 frames the banner is half faded in. It holds at full alpha over the next 3.75
        // s, is near half 1.25 s later and reaches 0 after another 1.5 s.
        Frames(19);
        Assert.InRange(banner.alpha, 0.45f, 0.55f);
        Seconds(1.5f);
        Assert.Equal(1, banner.alpha);
        Seconds(2.25f);
        Assert.Equal(1, banner.alpha);
        Seconds(1.25f);
        Assert.InRange(banner.alpha, 0.4f, 0.6f);
        Seconds(1.5f);
        Assert.Equal(0, banner.alpha);
    }

    [Fact]
    public void PopupFadesAndHides()
    {
        Game();
        UIShow popup = Get<UIShow>("Popup");
        // At 1.9 s the popup is fully visible with isBullet set. By 2.2 s isBullet is cleared and
        // alpha is partway down, and by 2.7 s the object is inactive.
        Seconds(1.9f);
        Assert.Equal(1, Get<CanvasRenderer>("Popup").GetAlpha());
        Assert.True(popup.isBullet);
        Seconds(0.3f);
        Assert.False(popup.isBullet);
        Assert.InRange(Get<CanvasRenderer>("Popup").GetAlpha(), 0.01f, 0.49f);
        Seconds(0.5f);
        Assert.False(Obj("Popup").activeSelf);
    }

    [Fact]
    public void PanelsOpenAndClose()
    {
        Game();
        UIManager ui = UIManager.instance;
        // ShowShop(false) clears isUIShow even while Next, Dun and Main stay open.
        // ShowAccount(false) still opens Account and sets isUIShow.
        ui.ShowNext(3);
        Assert.Equal("3", Get<Text>("UI/Next/Number").text);
        ui.ShowDun();
        ui.ShowMain(true);
        Assert.True(Obj("UI/Next").activeSelf && Obj("UI/Dun").activeSelf && Obj("UI/Main").activeSelf && ui.isUIShow);
        ui.ShowShop(true);
        Assert.True(Obj("UI/Shop").activeSelf);
        ui.ShowShop(false);
        Assert.False(Obj("UI/Shop").activeSelf || ui.isUIShow);
        ui.ShowAccount(false);
        Assert.True(Obj("UI/Account").activeSelf && ui.isUIShow);
    }

    [Fact]
    public void ControllerModelsFollowTheHands()
    {
        Game();
        // The models stay hidden until the touch-button tap turns on pointer mode.
        Assert.False(Obj("Controller/ControllerRight").activeSelf || Obj("Controller/ControllerLeft").activeSelf);
        Tap(Right, ButtonType.LeftTouchButton);
        Right.Press(ButtonType.DT_TRIGGER, true);
        Right.Touch(ButtonType.DT_TRACKPAD, true);
        Right.SetStick(0.3f, 0.5f);
        // With the left controller unavailable, the T key drives the left model's triggerPress,
        // and releasing T drops it to 0.
        Left.SetAvailable(false);
        Engine.SetKey(KeyCode.T, true);
        Frames(2);
        Assert.Equal(1, Model("Right").GetFloat("triggerPress"));
        Assert.Equal(1, Model("Right").GetFloat("stickTouch"));
        // Both values fit twice the distance from 0.5: (0.5 − 0.3) × 2 = 0.4 for stickL and (0.8 −
        // 0.5) × 2 = 0.6 for stickR, with the other side at 0.
        Assert.Equal(0.4f, Model("Right").GetFloat("stickL"), 3);
        Right.SetStick(0.8f, 0.5f);
        Frames(1);
        Assert.Equal(0, Model("Right").GetFloat("stickL"));
        Assert.Equal(0.6f, Model("Right").GetFloat("stickR"), 3);
        Right.Touch(ButtonType.DT_TRACKPAD, false);
        Frames(1);
        Assert.Equal(0, Model("Right").GetFloat("stickR"));
        Assert.Equal(1, Model("Left").GetFloat("triggerPress"));
        Engine.SetKey(KeyCode.T, false);
        Frames(1);
        Assert.Equal(0, Model("Left").GetFloat("triggerPress"));
    }

    [Fact]
    public void FirstTouchOwnsTheSlot()
    {
        Game();
        Tap(Right, ButtonType.LeftTouchButton);
        // The AX touch comes a frame before the menu and trackpad touches, so it keeps the slot
        // and the others read 0. Once it is lifted, stickTouch takes the slot while homeTouch
        // stays 0.
        Right.Touch(ButtonType.DT_OPENVR_AX_TOUCH, true);
        Frames(1);
        Right.Touch(ButtonType.DT_MENU, true);
        Right.Touch(ButtonType.DT_TRACKPAD, true);
        Right.SetStick(0.2f, 0.5f);
        Frames(2);
        Animator model = Model("Right");
        Assert.Equal(1, model.GetFloat("axTouch"));
        Assert.Equal(0, model.GetFloat("homeTouch") + model.GetFloat("stickTouch"));
        Right.Touch(ButtonType.DT_OPENVR_AX_TOUCH, false);
        Frames(2);
        Assert.Equal(0, model.GetFloat("axTouch") + model.GetFloat("homeTouch"));
        Assert.Equal(1, model.GetFloat("stickTouch"));
    }

    [Fact]
    public void FirstKeyOwnsTheSlot()
    {
        Game();
        Tap(Right, ButtonType.LeftTouchButton);
        Left.SetAvailable(false);
        // H is pressed a frame before B, so homePress holds the slot until H is released, and then
        // byPress takes it.
        Engine.SetKey(KeyCode.H, true);
        Frames(1);
        Engine.SetKey(KeyCode.B, true);
        Frames(1);
        Assert.Equal(1, Model("Left").GetFloat("homePress"));
        Assert.Equal(0, Model("Left").GetFloat("byPress"));
        Engine.SetKey(KeyCode.H, false);
        Frames(1);
        Assert.Equal(0, Model("Left").GetFloat("homePress"));
        Assert.Equal(1, Model("Left").GetFloat("byPress"));
    }

    [Fact]
    public void MouseAndArrowsTiltTheStick()
    {
        Game();
        Tap(Right, ButtonType.LeftTouchButton);
        Left.SetAvailable(false);
        // With the left controller unavailable, mouse button 0 sets stickTouch and the left arrow
        // sets stickL to 1.
        Engine.SetMouseButton(0, true);
        Frames(1);
        Assert.Equal(1, Model("Left").GetFloat("stickTouch"));
        Engine.SetKey(KeyCode.LeftArrow, true);
        Frames(1);
        Assert.Equal(1, Model("Left").GetFloat("stickL"));
    }

    [Fact]
    public void MenuButtonSounds()
    {
        Game();
        AudioSource sound = Get<AudioSource>("AudioManager/audio_Button");
        Get<ButtonAudio>("MenuButton").OnPointerEnter(new PointerEventData());
        Assert.True(sound.isPlaying);
        // Stopping the sound between the two events makes the second check depend on pointer down
        // alone.
        sound.Stop();
        Get<ButtonAudio>("MenuButton").OnPointerDown(new PointerEventData());
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void FoodGoesAfterTenSecondsOrOnAFish()
    {
        Game();
        // Food still exists at 9.5 s and is gone by 10.5 s.
        Seconds(9.5f);
        Assert.Equal(1, Count("Food"));
        Seconds(1);
        Assert.Equal(0, Count("Food"));

        // In a fresh scene, food moved above the spot stays, while food moved to (0, 0, 8),
        // Fish1's place, is removed within two frames.
        Game();
        Obj("Food").transform.position = new Vector3(0, 5, 8);
        Frames(2);
        Assert.Equal(1, Count("Food"));
        Obj("Food").transform.position = new Vector3(0, 0, 8);
        Frames(2);
        Assert.Equal(0, Count("Food"));
    }

    [Fact]
    public void TimeHelpers()
    {
        // The two times are 26 h 5 min 30 s apart, 1565.5 minutes, returned as 1565 in either
        // argument order.
        Assert.Equal(1565, Util.returnDeltaTime("2024-01-02 12:05:30", "2024-01-01 10:00:00"));
        Assert.Equal(1565, Util.returnDeltaTime("2024-01-01 10:00:00", "2024-01-02 12:05:30"));
        // Times on the same calendar day match whatever the clock time, and a two-minute gap
        // across midnight does not.
        Assert.True(Util.returnIsSameday("2024-03-05 00:01:00", "2024-03-05 23:59:00"));
        Assert.False(Util.returnIsSameday("2024-03-05 23:59:00", "2024-03-06 00:01:00"));
        System.DateTime now = System.DateTime.Parse(Util.ReturnNowData());
        // The current time string is expected within 2 s of UTC plus eight hours.
        Assert.InRange((now - System.DateTime.UtcNow.AddHours(8)).TotalSeconds, -2, 2);
    }

    [Fact]
    public void TimeHelpersOnEmptyAndBadStrings()
    {
        // An empty first time gives 1000 instead of throwing. returnIsSameday logs time error and
        // returns false for an empty second time, and returns false for an empty first time.
        Assert.Equal(1000, Util.returnDeltaTime("", "2024-01-01 10:00:00"));
        Assert.Contains("time error", Errors(() => Assert.False(Util.returnIsSameday("2024-01-01", ""))));
        Assert.False(Util.returnIsSameday("", "2024-01-01"));
        // Non-empty text that is not a time throws FormatException from both helpers.
        Assert.Throws<System.FormatException>(() => Util.returnDeltaTime("soon", "2024-01-01"));
        Assert.Throws<System.FormatException>(() => Util.returnIsSameday("2024-01-01", "later"));
    }
}

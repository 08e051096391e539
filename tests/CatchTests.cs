/*
 * Plays the fishing scene through the two host controllers and checks what shooting, the weapon
 * shop and the weapon managers do to gold, bullets, fish hit points, sounds and shown objects.
 * Each test gets a fresh instance. Play's constructor first clears saved values, then this class's
 * constructor loads GameScene and runs one frame. Tests act with Tap, Press, Frames and Seconds,
 * then read state through Obj, Get, Count and the singleton shortcuts. The asserted numbers assume
 * 500 starting gold, Fish1 on the right gun's line with 100 hit points, 10 gold per gun 0 shot and
 * 50 gold for killing Fish1.
 */
using System;
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatchTests : Play
{
    /// <summary>
    /// Runs after Play's constructor, so the scene always loads with cleared PlayerPrefs. A test
    /// that needs a saved value must set it and then load the scene again itself, as
    /// SavedGunPairIsRestoredAtStart does.
    /// </summary>
    public CatchTests()
    {
        Load("GameScene");
        // One frame lets the scene's start-up run before the test presses anything.
        Frames(1);
    }

    /// <summary>
    /// These shortcuts are evaluated on every use, not cached, so they always go through the
    /// current instance field.
    /// </summary>
    static int Gold { get { return GameUIManager.instance.goldCount; } }
    static AudioManager Sound { get { return AudioManager.instance; } }
    static FishCtrl Fish(string name) { return Get<FishCtrl>(name); }
    static UIShop Shop { get { return UIShop.instance; } }
    // From the right hand's laser to Fish1 (radius 1) at z 8, 0.3 beside the beam that starts at z 0.5.
    static readonly float ToFish1 = 7.5f - MathF.Sqrt(0.91f);

    /// <summary>
    /// Moves a root object, or a child named by a slash path, to a world position. Tests use it to
    /// take a fish out of reach (z 100) or to put a fish or obstacle on the beam.
    /// </summary>
    static void Place(string name, float x, float y, float z)
    {
        Obj(name).transform.position = new Vector3(x, y, z);
    }

    /// <summary>
    /// Tapping the right hand's LeftTouchButton opens UI/Shop and switches to pointer mode, as
    /// TouchButtonOpensWeaponPanelInPointerMode checks.
    /// </summary>
    void OpenShop()
    {
        Tap(Right, ButtonType.LeftTouchButton);
    }

    /// <summary>
    /// Gun 0 on the right fires one bullet and charges 10 gold at once, before the bullet lands
    /// (500 to 490). After 10 frames Fish1 is at 50 of 100, and a second hit from the left gun
    /// kills it: 490 − 10 + 50 = 530.
    /// </summary>
    [Fact]
    public void TriggersFireBothGunsAndAKilledFishPaysItsGold()
    {
        Tap(Right, ButtonType.Trigger);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.Equal(490, Gold);
        Frames(10);
        Assert.Equal(50, Fish("Fish1").hp);
        Tap(Left, ButtonType.Trigger);
        Frames(10);
        Assert.True(Fish("Fish1").isDead);
        Assert.Equal(530, Gold);
    }

    [Fact]
    public void DeadFishTakesNoMoreDamageAndIsRemoved()
    {
        Tap(Right, ButtonType.Trigger);
        Tap(Left, ButtonType.Trigger);
        Frames(10);
        // Fish2 is moved onto the beam beyond the dead Fish1 at z 8, so the gun 1 shot must pass
        // Fish1's spot to reach it. The gold sum adds Fish1's 50 only once, so the dead fish
        // neither stopped the shot nor paid again.
        Place("Fish2", 0, 0, 12);
        WeaponManager.instance.ChangeWeapon(1);
        Tap(Right, ButtonType.Trigger);
        Frames(12);
        Assert.True(Fish("Fish2").isDead);
        // Two gun 0 shots at 10, Fish1's 50, one gun 1 shot at 20 and Fish2's 30 give 540.
        Assert.Equal(500 - 20 + 50 - 20 + 30, Gold);
        Seconds(1);
        // A dead fish is destroyed within a second, not just marked.
        Assert.Equal(0, Count("Fish1"));
    }

    /// <summary>
    /// A Tap spans two frames, so the second tap lands inside the gun's cooldown and neither fires
    /// nor charges. After 0.3 s more the third tap is accepted and gold falls to 480.
    /// </summary>
    [Fact]
    public void TwoTapsWithinCooldownFireOnce()
    {
        Tap(Right, ButtonType.Trigger);
        Tap(Right, ButtonType.Trigger);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.Equal(490, Gold);
        Seconds(0.3f);
        Tap(Right, ButtonType.Trigger);
        Assert.Equal(480, Gold);
    }

    [Fact]
    public void LastingGunFiresWhileHeldAndStopsOnRelease()
    {
        // Fish1 is taken out of reach so no kill payout raises gold while the held trigger keeps
        // charging. At least 20 gold must be spent in 20 frames.
        Place("Fish1", 0, 0, 100);
        WeaponManager.instance.ChangeWeapon(2);
        Right.Press(ButtonType.Trigger, true);
        Frames(20);
        Assert.True(Gold <= 480, "gold " + Gold);
        Assert.True(Sound.audio_Gun2.isPlaying);
        Right.Press(ButtonType.Trigger, false);
        Frames(1);
        // Gold is sampled one frame after release, so a charge from the release frame is excluded.
        // It must then stay fixed for 20 more frames.
        int gold = Gold;
        Frames(20);
        Assert.Equal(gold, Gold);
        Assert.False(Sound.audio_Gun2.isPlaying);
    }

    /// <summary>
    /// Gun 3 spawns 16 bullets for a single charge of 30 (500 to 470).
    /// </summary>
    [Fact]
    public void SpreadGunFiresSixteenBulletsForOneCost()
    {
        WeaponManager.instance.ChangeWeapon(3);
        Tap(Right, ButtonType.Trigger);
        Assert.Equal(16, Count("Bullet(Clone)"));
        Assert.Equal(470, Gold);
        Assert.True(Sound.audio_Gun3.isPlaying);
    }

    /// <summary>
    /// Gun 0 leaves Fish1 at 50 and Fish2 at 100. The gun 1 shot then kills both while Fish3 keeps
    /// 100. Gold: 500 − 10 − 20 + 50 + 30 = 550.
    /// </summary>
    [Fact]
    public void BoomSplashHitsNearbyFishWhereASingleHitDoesNot()
    {
        Tap(Right, ButtonType.Trigger);
        Frames(10);
        Assert.Equal(50, Fish("Fish1").hp);
        Assert.Equal(100, Fish("Fish2").hp);
        WeaponManager.instance.ChangeWeapon(1);
        Tap(Right, ButtonType.Trigger);
        Frames(10);
        Assert.True(Fish("Fish1").isDead);
        Assert.True(Fish("Fish2").isDead);
        Assert.Equal(100, Fish("Fish3").hp);
        Assert.Equal(500 - 10 - 20 + 50 + 30, Gold);
    }

    [Fact]
    public void ShanhuColliderStopsBulletWithoutHurtingFishBehind()
    {
        // ShanhuCollider sits at x 0.3, the beam's offset, halfway to Fish1. The bullet must stop
        // short of z 4, Fish1 keeps its 100, and the stopped bullet is still removed within a
        // second.
        Place("ShanhuCollider", 0.3f, 0, 4);
        Tap(Right, ButtonType.Trigger);
        Frames(10);
        Assert.True(Obj("Bullet(Clone)").transform.position.z < 4);
        Assert.Equal(100, Fish("Fish1").hp);
        Seconds(1);
        Assert.Equal(0, Count("Bullet(Clone)"));
    }

    /// <summary>
    /// With Fish1 out of reach, the bullet still exists at 1 s and is gone by 1.5 s, bracketing its
    /// lifetime, frame rounding aside.
    /// </summary>
    [Fact]
    public void BulletThatHitsNothingVanishesAfterDesTime()
    {
        Place("Fish1", 0, 0, 100);
        Tap(Right, ButtonType.Trigger);
        Seconds(1);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Seconds(0.5f);
        Assert.Equal(0, Count("Bullet(Clone)"));
    }

    [Fact]
    public void TriggerFiresNothingInPointerModeOrAfterGameOver()
    {
        // In pointer mode neither trigger fires. The scene is then reloaded to leave pointer mode,
        // and isGameOver alone must also block firing and leave the 500 gold untouched.
        OpenShop();
        Tap(Right, ButtonType.Trigger);
        Tap(Left, ButtonType.Trigger);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Load("GameScene");
        Frames(1);
        GameUIManager.instance.isGameOver = true;
        Tap(Right, ButtonType.Trigger);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Assert.Equal(500, Gold);
    }

    [Fact]
    public void TriggerWithNoGoldPlaysEmptySoundAndFiresNothing()
    {
        // With zero gold a trigger plays the empty sound instead of firing, and gold stays at 0.
        GameUIManager.instance.goldCount = 0;
        Tap(Right, ButtonType.Trigger);
        Assert.True(Sound.audio_SheetEmpty.isPlaying);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Assert.Equal(0, Gold);
    }

    [Fact]
    public void TriggerClosesTutorialAndStopsItsTimedClose()
    {
        // The tutorial is reopened by hand after the trigger closed it. Waiting 6 s, past the
        // five-second close of the next test, shows its timer was cancelled rather than just
        // outrun.
        Tap(Left, ButtonType.Trigger);
        Assert.False(Obj("GameUI/TeachMode").activeSelf);
        Obj("GameUI/TeachMode").SetActive(true);
        Seconds(6);
        Assert.True(Obj("GameUI/TeachMode").activeSelf);
    }

    [Fact]
    public void TutorialClosesByItselfAfterFiveSeconds()
    {
        // Still open at 4.5 s and closed by 5.5 s after the constructor's first frame, bracketing
        // the timed close around five seconds.
        Seconds(4.5f);
        Assert.True(Obj("GameUI/TeachMode").activeSelf);
        Seconds(1);
        Assert.False(Obj("GameUI/TeachMode").activeSelf);
    }

    [Fact]
    public void TouchButtonOpensWeaponPanelInPointerMode()
    {
        // Opening the shop shows the right controller model and hides the right hand and the whole
        // LeftHand object.
        Tap(Right, ButtonType.LeftTouchButton);
        Assert.True(Obj("UI/Shop").activeSelf);
        Assert.True(Obj("Controller/ControllerRight").activeSelf);
        Assert.False(Obj("Controller/RightHand").activeSelf);
        Assert.False(Obj("LeftHand").activeSelf);
        Assert.True(Sound.audio_Button.isPlaying);
    }

    [Fact]
    public void BackOpensQuitPanelInPointerMode()
    {
        // A short Back tap opens the quit panel and shows the left controller model, but does not
        // quit.
        Tap(Right, ButtonType.Back);
        Assert.True(Obj("GameUI/QuitPanel").activeSelf);
        Assert.True(Obj("Controller/ControllerLeft").activeSelf);
        Assert.False(Obj("LeftHand").activeSelf);
        Assert.True(Sound.audio_Button01.isPlaying);
        Assert.False(Engine.HasQuit);
    }

    [Fact]
    public void HoldingBackPastBackTimeQuits()
    {
        // Frames stops stepping once the engine has quit. The hold must pass 1.5 s without
        // quitting and quit by 2.1 s.
        Right.Press(ButtonType.Back, true);
        Seconds(1.5f);
        Assert.False(Engine.HasQuit);
        Seconds(0.6f);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void ShopBuysAndEquipsAGun()
    {
        // Slot 1 costs 200, so buying drops the shop's gold text from 500 to 300. The purchase is
        // saved as W1 = 1, equipping saves weapon = 1, and the equipped sprite moves from Slot0 to
        // Slot1.
        OpenShop();
        Assert.Equal("500", Get<Text>("UI/Shop/Gold").text);
        Assert.Equal("200", Get<Text>("UI/Shop/Slot1/Gold/Price").text);
        Shop.OnBuyClick(1);
        Shop.OnClick(1);
        Frames(1);
        Assert.Equal("300", Get<Text>("UI/Shop/Gold").text);
        Assert.Equal(1, PlayerPrefs.GetInt("W1"));
        Assert.Equal(1, PlayerPrefs.GetInt("weapon"));
        Assert.True(Obj("Controller/RightHand/Gun1").activeSelf);
        Assert.Equal("slot_equipped", Get<Image>("UI/Shop/Slot1").sprite.name);
        Assert.Equal("slot", Get<Image>("UI/Shop/Slot0").sprite.name);
    }

    [Fact]
    public void LockedGunsShowGreyWithPriceAndCannotBeEquipped()
    {
        OpenShop();
        // Slot2 is locked: its price shows and its icon is grey. Clicking it keeps weapon 0
        // equipped and Slot0 marked.
        Assert.True(Obj("UI/Shop/Slot2/Gold").activeSelf);
        Assert.Equal(Color.gray, Get<Image>("UI/Shop/Slot2/Icon").color);
        Assert.True(Obj("UI/Shop/Slot0/Hw").activeSelf);
        Shop.OnClick(2);
        Assert.Equal(0, PlayerPrefs.GetInt("weapon"));
        Assert.False(Obj("Controller/RightHand/Gun2").activeSelf);
        Assert.Equal("slot_equipped", Get<Image>("UI/Shop/Slot0").sprite.name);
    }

    [Fact]
    public void BuyingWithTooLittleGoldChangesNothing()
    {
        // Buying gun 3 first succeeds and leaves 100 gold, so Slot3 hides its price. Gun 2 is then
        // unaffordable: gold stays 100, W2 stays 0 and Slot2 keeps its price.
        OpenShop();
        Shop.OnBuyClick(3);
        Assert.Equal(100, Gold);
        Shop.OnBuyClick(2);
        Assert.Equal(100, Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("W2"));
        Assert.True(Obj("UI/Shop/Slot2/Gold").activeSelf);
        Assert.False(Obj("UI/Shop/Slot3/Gold").activeSelf);
    }

    [Fact]
    public void ShopKeepsToTheOnePageOfFourGuns()
    {
        // Slots 4 and 5 stay hidden, and paging either way keeps page 0 with the marker on Page0.
        OpenShop();
        Assert.True(Obj("UI/Shop/Slot3").activeSelf);
        Assert.False(Obj("UI/Shop/Slot4").activeSelf);
        Assert.False(Obj("UI/Shop/Slot5").activeSelf);
        Shop.OnRight();
        Assert.Equal(0, Shop.page);
        Near(Obj("UI/Shop/Page0").transform.position, Obj("UI/Shop/PageMarker").transform.position);
        Shop.OnLeft();
        Assert.Equal(0, Shop.page);
        Near(Obj("UI/Shop/Page0").transform.position, Obj("UI/Shop/PageMarker").transform.position);
        Assert.Equal("Laser", Get<Text>("UI/Shop/Slot2/ID_Type").text);
    }

    [Fact]
    public void DetailPanelShowsIconsAndBarsAndMinusOneHidesIt()
    {
        OpenShop();
        // For gun 2 the bars expect x scales of 1/3, 1 and 20/300 (about 0.067); the last
        // numerator matches the damage text 20.
        Shop.ShowWeapon_D(2);
        UIWeapon_D d = UIWeapon_D.instance;
        Assert.True(d.gameObject.activeSelf);
        Assert.Equal("w2", d.icon.sprite.texture.name);
        Assert.Equal("wt2", d.icon_s.sprite.name);
        Assert.Equal("t2", d.shotType.sprite.texture.name);
        Assert.Equal("r3", d.shotRange.sprite.texture.name);
        Assert.Equal("l1", d.shotLength.sprite.texture.name);
        Assert.Equal(1 / 3f, d.r1.rectTransform.localScale.x, 3);
        Assert.Equal(1f, d.r2.rectTransform.localScale.x, 3);
        Assert.Equal(20 / 300f, d.r3.rectTransform.localScale.x, 3);
        Assert.Equal("0.2", d.shotSpeed.text);
        Assert.Equal("20", d.shotDamage.text);
        // -1 hides the panel rather than selecting a gun.
        Shop.ShowWeapon_D(-1);
        Assert.False(d.gameObject.activeSelf);
    }

    [Fact]
    public void ChangeWeaponSwapsBothHandsStopsGunSoundAndPlaysChangeSound()
    {
        // The change sound is stopped by hand, so its later isPlaying proves ChangeWeapon played
        // it. The held gun 2 sound must stop with the change, both hands switch to Gun3, and
        // weapon = 3 is saved.
        WeaponManager.instance.ChangeWeapon(2);
        Right.Press(ButtonType.Trigger, true);
        Frames(2);
        Assert.True(Sound.audio_Gun2.isPlaying);
        Sound.audio_ChangeWeapon.Stop();
        WeaponManager.instance.ChangeWeapon(3);
        Assert.False(Sound.audio_Gun2.isPlaying);
        Assert.True(Sound.audio_ChangeWeapon.isPlaying);
        Assert.True(Obj("Controller/RightHand/Gun3").activeSelf);
        Assert.True(Obj("LeftHand/Gun3").activeSelf);
        Assert.False(Obj("Controller/RightHand/Gun2").activeSelf);
        Assert.False(Obj("LeftHand/Gun2").activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("weapon"));
        // ShowEffect toggles the right hand's WeaponEffect, and Line(false) disables the
        // LineRenderer on the current gun's ShotPos.
        WeaponManager.instance.ShowEffect(true);
        Assert.True(Obj("Controller/RightHand/WeaponEffect").activeSelf);
        WeaponManager.instance.ShowEffect(false);
        Assert.False(Obj("Controller/RightHand/WeaponEffect").activeSelf);
        WeaponManager.instance.current.Line(false);
        Assert.False(Get<LineRenderer>("Controller/RightHand/Gun3/ShotPos").enabled);
    }

    [Fact]
    public void SavedGunPairIsRestoredAtStart()
    {
        // The value is set after the constructor cleared PlayerPrefs and before a reload. Gun 3 is
        // then on both hands, and the left trigger fires 16 bullets.
        PlayerPrefs.SetInt("weapon", 3);
        Load("GameScene");
        Frames(1);
        Assert.True(Obj("Controller/RightHand/Gun3").activeSelf);
        Assert.True(Obj("LeftHand/Gun3").activeSelf);
        Assert.False(Obj("Controller/RightHand/Gun0").activeSelf);
        Assert.False(Obj("LeftHand/Gun0").activeSelf);
        Tap(Left, ButtonType.Trigger);
        Assert.Equal(16, Count("Bullet(Clone)"));
        // A saved 4, beyond the four shop slots, falls back to gun 0 and is rewritten as 0.
        PlayerPrefs.SetInt("weapon", 4);
        Load("GameScene");
        Frames(1);
        Assert.True(Obj("Controller/RightHand/Gun0").activeSelf);
        Assert.True(Obj("LeftHand/Gun0").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("weapon"));
    }

    [Fact]
    public void WeaponManagerTDShootsChangesAndShowsEffect()
    {
        // The object is created inactive and activated only after weapons and effect are assigned,
        // so the component's start-up sees them. The list has two entries, so index 1 is Gun3.
        var g = new GameObject("TD");
        g.SetActive(false);
        var td = g.AddComponent<WeaponManager_TD>();
        td.weapons = new[] { Get<WeaponBase>("Controller/RightHand/Gun0"), Get<WeaponBase>("Controller/RightHand/Gun3") };
        td.effect = new GameObject("TDEffect");
        td.effect.SetActive(false);
        g.SetActive(true);
        td.Shot(true);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.Equal(490, Gold);
        Sound.audio_ChangeWeapon.Stop();
        td.ChangeWeapon(1);
        Assert.True(Sound.audio_ChangeWeapon.isPlaying);
        Assert.False(Obj("Controller/RightHand/Gun0").activeSelf);
        // The same Shot now fires gun 3: 1 + 16 = 17 bullets and 490 − 30 = 460 gold.
        td.Shot(true);
        Assert.Equal(17, Count("Bullet(Clone)"));
        Assert.Equal(460, Gold);
        td.ShowEffect(true);
        Assert.True(td.effect.activeSelf);
    }

    [Fact]
    public void LaserStretchesToTheFishAndShowsItsEffectWithSound()
    {
        // The laser stretches its Line along local y to ToFish1, about 6.546, and puts HitEffect
        // on Fish1's surface. With Fish1 moved away, the Line caps at 10 and the effect and its
        // sound go off.
        WeaponManager.instance.ChangeWeapon(2);
        Frames(1);
        Transform laser = Obj("Controller/RightHand/Gun2/ShotPos/Laser").transform;
        Assert.Equal(ToFish1, laser.Find("Line").localScale.y, 3);
        Near(new Vector3(0.3f, 0, 0.5f + ToFish1), laser.Find("HitEffect").position);
        Assert.True(laser.Find("Point/laserEffect").gameObject.activeSelf);
        Assert.True(Sound.audio_LaserEffect.isPlaying);
        Place("Fish1", 0, 0, 100);
        Frames(1);
        Assert.Equal(10f, laser.Find("Line").localScale.y, 3);
        Near(laser.position + laser.forward * 10, laser.Find("HitEffect").position);
        Assert.False(laser.Find("Point/laserEffect").gameObject.activeSelf);
        Assert.False(Sound.audio_LaserEffect.isPlaying);
    }

    [Fact]
    public void LaserPassesThroughOtherLayersToTheFish()
    {
        WeaponManager.instance.ChangeWeapon(2);
        // Unlike a bullet, the laser is not stopped by ShanhuCollider at z 2 and still reaches
        // Fish1.
        Place("ShanhuCollider", 0.3f, 0, 2);
        Frames(1);
        Transform laser = Obj("Controller/RightHand/Gun2/ShotPos/Laser").transform;
        Assert.Equal(ToFish1, laser.Find("Line").localScale.y, 3);
        Assert.True(laser.Find("Point/laserEffect").gameObject.activeSelf);
    }
}

// The host's part: builds the game's scenes in code, with the objects, children, components and values a
// scene file would give them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HVRCORE;
using HvrSample;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each registered method builds one scene's whole object tree in code, and Program's
/// Engine.LoadScene call picks one by name. Objects are created in order, so anything that must
/// exist before another object's startup code runs is built first.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program's "frames" command steps by this amount, so 20 frames make one second.
    /// </summary>
    public const float FrameTime = 0.05f;

    public static void Register()
    {
        // These names are what the command line's first argument must match; with no argument
        // Program loads "UIScene".
        Engine.RegisterScene("UIScene", UIScene);
        Engine.RegisterScene("GameScene", GameScene);
        Engine.RegisterScene("VisitScene", VisitScene);
    }

    /// <summary>
    /// Points a server URL at the server stand-in when GAME_SERVER_PORT is set, keeping its path.
    /// </summary>
    static string Server(string url)
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        return string.IsNullOrEmpty(port) ? url : "http://127.0.0.1:" + port + new Uri(url).AbsolutePath;
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // Passing false keeps local values, and the position is set afterwards, so x, y and z are
        // relative to the parent; a null parent leaves the object at the root.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        // Active state is set last. A child later added under an inactive object is still not
        // active in the hierarchy, as with the hidden shop and the Prefabs roots.
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        // Each call makes a new named object to carry the component, so components built this way
        // sit on their own objects, not on the parent.
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Sprite Art(string name)
    {
        // The sprite has no texture; only its name matters, which is what Program's "show" prints
        // for an Image.
        Sprite s = Sprite.Create(null, new Rect(), Vector2.zero);
        s.name = name;
        return s;
    }

    static SphereCollider Body(GameObject g, float radius, bool trigger = false)
    {
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static void UIScene()
    {
        // The static URL is rewritten before LoadFlag is created, so the new component sees the
        // redirected address.
        LoadFlag.Url_1 = Server(LoadFlag.Url_1);
        Add<LoadFlag>("LoadFlag");
    }

    static GameObject Audio()
    {
        var audio = Add<AudioManager>("AudioManager");
        // Every public AudioSource field of AudioManager gets its own child source named after the
        // field; audio_Gun0, for example, becomes a child object "audio_Gun0".
        foreach (FieldInfo f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            f.SetValue(audio, Add<AudioSource>(f.Name, audio.transform));
        // The object is returned so that VisitScene can hand it to VisitSceneManager.
        return audio.gameObject;
    }

    static void GameScene()
    {
        Audio();
        // Built before GameUIManager, so its Start has run when the first turn is announced.
        var banner = Obj("TurnBanner");
        // The banner starts fully transparent.
        banner.AddComponent<CanvasGroup>().alpha = 0;
        banner.AddComponent<CanvasGroupControl>();
        Add<Text>("Turn", banner.transform).text = "Next turn";

        var gameUI = Add<GameUIManager>("GameUI");
        // This is the starting gold. FishCtrl adds a fish's gold on a kill, and CostGold subtracts
        // from it.
        gameUI.goldCount = 500;
        gameUI.TeachMode = Obj("TeachMode", gameUI.transform).transform;
        Add<Text>("Tip", gameUI.TeachMode).text = "Pull the trigger to shoot";
        gameUI.quitPanel = Obj("QuitPanel", gameUI.transform, false).transform;

        Panels();

        // The template bullet lives under an inactive Prefabs root, so the template itself is
        // never active in the hierarchy.
        GameObject bullet = Obj("Bullet", Obj("Prefabs", null, false).transform);
        bullet.AddComponent<Bullet>();
        Body(bullet, 0.2f, true);
        // Only parts A and Body start active; B and C start hidden.
        foreach (string part in new[] { "A", "B", "C", "Body" }) Obj(part, bullet.transform, part == "A" || part == "Body");

        var controller = Add<Controller>("Controller");
        // The right hand sits under the Controller at x 0.3, while the left hand stays at the root
        // at x -0.3. It is therefore reached through weapons.leftweapon and controller.LeftHand,
        // not as a child.
        GameObject right = Obj("RightHand", controller.transform, true, 0.3f);
        GameObject left = Obj("LeftHand", null, true, -0.3f);
        var weapons = right.AddComponent<WeaponManager>();
        weapons.leftweapon = left;
        // The right hand gets gun ids 0 to 3 with the laser, and the left hand gets ids 4 to 7
        // with a minigun in its place. w1 and w2 each hold that hand's plain gun.
        weapons.w1 = Guns(right.transform, bullet, 0, true);
        weapons.w2 = Guns(left.transform, bullet, 4, false);
        weapons.effect = Obj("WeaponEffect", right.transform, false);
        controller.LeftHand = left;
        controller.childs = new List<GameObject>
        {
            Model("ControllerLeft", controller.transform, ControllerIndex.LEFT_CONTROLLER),
            Model("ControllerRight", controller.transform, ControllerIndex.RIGHT_CONTROLLER),
        };

        // All fish have 100 hp and differ only in place and in gold per kill: 50, 30 and 20.
        Fish("Fish1", 0, 8, 100, 50);
        Fish("Fish2", 2.2f, 8, 100, 30);
        Fish("Fish3", -8, 8, 100, 20);
        // The coral is a solid sphere of radius 1 at (0, 5, 8), and its tag matches its name.
        GameObject coral = Obj("ShanhuCollider", null, true, 0, 5, 8);
        coral.tag = "ShanhuCollider";
        Body(coral, 1);
        // The food is a trigger sphere of radius 0.3 at (5, 0, 3).
        GameObject food = Obj("Food", null, true, 5, 0, 3);
        food.AddComponent<FoodCtrl>();
        Body(food, 0.3f, true);

        var popup = Obj("Popup");
        popup.AddComponent<CanvasRenderer>();
        var show = popup.AddComponent<UIShow>();
        show.delay = 2;
        show.isBullet = true;
        Add<Text>("Text", popup.transform).text = "Gold +50";
        Obj("MenuButton").AddComponent<ButtonAudio>();

        var keyboard = Add<Keyboard>("Keyboard");
        keyboard.b = Obj("Board", keyboard.transform);
        keyboard.input = Add<InputField>("Input", keyboard.b.transform);
        keyboard.s1 = Art("caps_off");
        keyboard.s2 = Art("caps_on");
        keyboard.icon = Add<Image>("CapsIcon", keyboard.b.transform);
        // The caps icon starts on s1, "caps_off".
        keyboard.icon.sprite = keyboard.s1;
        keyboard.rank = Obj("RankPanel", null, false);
        // Both ranking URLs are redirected in the same way as LoadFlag's.
        keyboard.updateInfoUrl1 = Server(keyboard.updateInfoUrl1);
        keyboard.updateInfoUrl2 = Server(keyboard.updateInfoUrl2);
    }

    /// <summary>
    /// The UI panels: next, shield, account and main, and the shop with six slots, page marker and weapon details.
    /// </summary>
    static void Panels()
    {
        var ui = Add<UIManager>("UI");
        // All five panels start hidden.
        ui.account = Obj("Account", ui.transform, false);
        ui.next = Obj("Next", ui.transform, false);
        Add<Text>("Number", ui.next.transform);
        ui.dun = Obj("Dun", ui.transform, false);
        ui.main = Obj("Main", ui.transform, false);
        ui.shop = Obj("Shop", ui.transform, false);

        var shop = ui.shop.AddComponent<UIShop>();
        shop.gold = Add<Text>("Gold", ui.shop.transform);
        // Six slots with index 0 to 5. Each has an Image on the slot itself plus children named
        // Icon, Gold with its Price text, Hs, Hw and ID_Type.
        for (int i = 0; i < 6; i++)
        {
            var item = Add<WeaponItem>("Slot" + i, ui.shop.transform);
            item.index = i;
            item.s1 = Art("slot");
            item.s2 = Art("slot_equipped");
            item.gameObject.AddComponent<Image>();
            Add<Image>("Icon", item.transform);
            Add<Text>("Price", Obj("Gold", item.transform).transform);
            Obj("Hs", item.transform);
            Obj("Hw", item.transform);
            Add<Text>("ID_Type", item.transform);
        }
        var marker = Add<PageCount>("PageMarker", ui.shop.transform);
        // The two page marks sit at x -1 and x 1 under the shop.
        marker.p = new[] { Obj("Page0", ui.shop.transform, true, -1).transform, Obj("Page1", ui.shop.transform, true, 1).transform };

        // Active under the hidden shop, so it wakes when the shop first opens.
        var detail = Add<UIWeapon_D>("Detail", ui.shop.transform);
        // Every public Image or Text field of UIWeapon_D gets a child named after the field;
        // fields of other types are left unset.
        foreach (FieldInfo f in typeof(UIWeapon_D).GetFields())
            if (f.FieldType == typeof(Image)) f.SetValue(detail, Add<Image>(f.Name, detail.transform));
            else if (f.FieldType == typeof(Text)) f.SetValue(detail, Add<Text>(f.Name, detail.transform));
    }

    /// <summary>
    /// Four guns in a hand: plain, boom, lasting (with its laser in the right hand) and spread.
    /// </summary>
    static WeaponBase Guns(Transform hand, GameObject bullet, int firstId, bool laser)
    {
        // The four guns take ids firstId to firstId+3 in the order plain, boom, lasting, spread.
        // Only the plain one is returned.
        WeaponBase plain = Gun<Weapon_1>("Gun0", hand, bullet, firstId, "Pistol", 0, 50, 10);
        var boom = Gun<Weapon_1>("Gun1", hand, bullet, firstId + 1, "Cannon", 200, 100, 20);
        boom.boom = true;
        boom.boomRange = 3;
        var lasting = Gun<Weapon_1>("Gun2", hand, bullet, firstId + 2, laser ? "Laser" : "Minigun", 300, 20, 5);
        lasting.lastingShot = true;
        // A cd of 0.2 equals four FrameTime steps of 0.05.
        lasting.cd = 0.2f;
        if (laser)
        {
            lasting.lastingDamage = true;
            // Find succeeds because Gun gave every gun a "ShotPos" child.
            Transform shotPos = lasting.transform.Find("ShotPos");
            shotPos.gameObject.AddComponent<LaserE>().distance = 10;
            var beam = Add<XLine>("Laser", shotPos);
            beam.distance = 10;
            Obj("laserEffect", Obj("Point", beam.transform).transform, false);
            beam.Line = Obj("Line", beam.transform);
            // The line stretches along its up, so its up points along the beam.
            beam.Line.transform.localRotation = Quaternion.Euler(90, 0, 0);
            beam.FXef = Obj("HitEffect", beam.transform);
        }
        Gun<Weapon_2>("Gun3", hand, bullet, firstId + 3, "Shotgun", 400, 40, 30);
        return plain;
    }

    static T Gun<T>(string name, Transform hand, GameObject bullet, int id, string type, int price, int damage, int level) where T : WeaponBase, new()
    {
        var gun = Add<T>(name, hand);
        gun.gameObject.AddComponent<Animator>();
        // kind is the gun's place in its hand, so left ids 4 to 7 give the same kinds 0 to 3 as
        // right ids 0 to 3. Range 1 + kind % 3 and length 3 - kind % 3 give kinds 0, 1, 2, 3
        // ranges 1, 2, 3, 1 and lengths 3, 2, 1, 3; Gun3, for example, has range 1 and length 3.
        int kind = id % 4;
        gun.bullet = bullet;
        gun.id = id;
        gun.type = type;
        // count holds the shop price.
        gun.count = price;
        gun.weaponType = kind;
        gun.shotType = kind;
        gun.shotRange = 1 + kind % 3;
        gun.shotLength = 3 - kind % 3;
        gun.shotDamage = damage;
        gun.bulletLevel = level;
        // The muzzle point sits 0.5 ahead of the gun and carries a LineRenderer.
        Obj("ShotPos", gun.transform, true, 0, 0, 0.5f).AddComponent<LineRenderer>();
        return gun;
    }

    static GameObject Model(string name, Transform parent, ControllerIndex index)
    {
        var model = Obj(name, parent);
        model.AddComponent<Animator>();
        model.AddComponent<HVR6DOFControllerAnimator>().controllerIndex = index;
        return model;
    }

    static void Fish(string name, float x, float z, int hp, int gold)
    {
        GameObject g = Obj(name, null, true, x, 0, z);
        g.tag = "Fish";
        // Layer 8 is the layer VisitLaser's raycast mask (1 << 8) hits.
        g.layer = 8;
        var fish = g.AddComponent<FishCtrl>();
        fish.hp = hp;
        fish.gold = gold;
        Body(g, 1);
    }

    // key, English name, Chinese name
    static readonly string[][] visitFish =
    {
        new[] { "batfish", "Batfish", "角蝠鱼" }, new[] { "dorado", "Dorado", "金枪鱼" }, new[] { "turtle", "Turtle", "海龟" },
        new[] { "lanternfish", "Lanternfish", "灯笼鱼" }, new[] { "electriceel", "Electric eel", "电鳗" }, new[] { "fugu", "Fugu", "河豚" },
        new[] { "catfish", "Catfish", "鲶鱼" }, new[] { "gurnard", "Gurnard", "鬼龙鱼" }, new[] { "scalare", "Angelfish", "神仙鱼" },
        new[] { "tuna", "Albacore", "白金枪鱼" }, new[] { "clownfish", "Clownfish", "小丑鱼" }, new[] { "greenfish", "Green fish", "绿色鱼" },
        new[] { "sailfish", "Sailfish", "蓝色旗鱼" }, new[] { "yellowfish", "Yellowtail", "黄色尾鳍" }, new[] { "shark", "Great white shark", "大白鲨" },
    };

    // field prefix, English, Chinese
    static readonly string[][] visitTexts =
    {
        new[] { "trackPlane", "Look around slowly to find a plane", "请缓慢环顾四周寻找平面" },
        new[] { "hitPlane", "Plane found", "已找到平面" },
        new[] { "click", "Point at a fish and pull the trigger", "指向鱼并扣动扳机" },
        new[] { "quit", "Leave the visit?", "确定退出吗？" },
        new[] { "quitBtn", "Quit", "退出" },
        new[] { "cancleBtn", "Cancel", "取消" },
    };

    static void VisitScene()
    {
        // The same audio object is handed to VisitSceneManager below.
        GameObject audio = Audio();
        GameObject camera = Obj("HvrCamera", null, true, 0, 1.6f);
        camera.tag = "HvrCamera";
        // The pointer is a child of the camera, so its ray follows the camera's forward.
        Obj("VisitLaser", camera.transform).AddComponent<VisitLaser>();

        var visit = Add<VisitSceneManager>("VisitSceneManager");
        Transform ui = visit.transform;
        visit.can = visit.gameObject.AddComponent<Canvas>();
        visit.audioManager = audio;
        visit.camer = camera;
        visit.processBar = Add<Slider>("ProgressBar", ui);
        visit.processText = Add<Text>("Progress", visit.processBar.transform);
        visit.trackPlaneText = Add<Text>("TrackPlane", ui);
        visit.hitPlaneText = Add<Text>("HitPlane", ui);
        visit.clickImage = Obj("ClickImage", ui).transform;
        visit.clickText = Add<Text>("Click", visit.clickImage);
        visit.quitPanel = Obj("QuitPanel", ui).transform;
        visit.quitText = Add<Text>("Question", visit.quitPanel);
        visit.quitBtnText = Add<Text>("Quit", visit.quitPanel);
        visit.cancleBtnText = Add<Text>("Cancel", visit.quitPanel);
        visit.quitImage = Add<Image>("QuitImage", ui);
        visit.resetTrackingBtn = Obj("ResetTracking", ui).transform;
        visit.closeSoundBtn = Obj("Mute", ui).transform;
        visit.openSoundBtn = Obj("Unmute", ui).transform;
        visit.TeachMode = Obj("TeachMode", ui, false).transform;
        // Each row fills two string fields named from its prefix; "quit", for example, sets
        // quitTextEN and quitTextCN.
        foreach (string[] t in visitTexts)
        {
            Set(visit, t[0] + "TextEN", t[1]);
            Set(visit, t[0] + "TextCN", t[2]);
        }

        var cards = new List<Transform>();
        foreach (string[] fish in visitFish)
        {
            // Only the first letter is raised: "electriceel" gives "ElectriceelImage".
            string card = char.ToUpper(fish[0][0]) + fish[0].Substring(1);
            Transform image = Obj(card + "Image", ui).transform;
            cards.Add(image);
            Set(visit, fish[0] + "NameText", Add<Text>("Name", image));
            Set(visit, fish[0] + "IntroText", Add<Text>("Intro", image));
            Set(visit, fish[0] + "NameTextEN", fish[1]);
            Set(visit, fish[0] + "NameTextCN", fish[2]);
            // The intro uses the lower-cased English name, as in "The great white shark lives in
            // the sea."
            Set(visit, fish[0] + "IntroTextEN", "The " + fish[1].ToLower() + " lives in the sea.");
            Set(visit, fish[0] + "IntroTextCN", fish[2] + "生活在海洋中。");
        }
        // The cards keep the order of visitFish.
        visit.allShowImage = cards.ToArray();

        var manager = Add<VisitManager>("VisitManager");
        manager.visitPos = Obj("VisitPos", manager.transform);
        manager.fishInfoPanel = Obj("FishInfoPanel", manager.transform);

        Transform prefabs = Obj("Prefabs", null, false).transform;
        // Three fish are placed at the camera's height of 1.6, on layer 8 with radius 1 colliders
        // so VisitLaser can click them. Their templates stay under the inactive Prefabs root,
        // while the copies land at the root.
        foreach (var (name, x, z) in new[] { ("Turtle", 0f, 6f), ("Shark", 5f, 8f), ("Clownfish", -5f, 8f) })
        {
            GameObject prefab = Obj(name, prefabs);
            prefab.layer = 8;
            Body(prefab, 1);
            UnityEngine.Object.Instantiate(prefab, new Vector3(x, 1.6f, z), Quaternion.identity);
        }
    }

    static void Set(object target, string field, object value)
    {
        // The field must be public and of a type that accepts value. GetField gives null for a
        // name it does not find, so a misspelt name throws here.
        target.GetType().GetField(field).SetValue(target, value);
    }
}

/*
 * Builds the whole scene in code and drives it as a host would. Load clears the engine, sets a
 * 1080 by 1920 portrait screen, makes the world objects, the canvas with its panels and the prefab
 * templates, and calls Engine.Load only once all of them exist. Run steps the engine in frames of
 * FrameTime, with Input.mouseHeld standing for the pressed button. Tap fires a button's listeners
 * at once, and Describe reads the canvas and the two characters back as text. The canvas, player01
 * and player02 fields are set during Load and read by Describe and the tests, so Load must come
 * first.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene and prefabs, which Unity would load from the editor's files, and does
/// the rest of the host's part: frames at 60 a second, the mouse button, taps on buttons.
/// </summary>
public static class Scene
{
    /// <summary>
    /// About 0.0167 seconds, the step that every frame Run makes.
    /// </summary>
    public const float FrameTime = 1f / 60;

    public static GameObject canvas;
    /// <summary>
    /// These hold the moving Character objects, not the Player01 and Player02 parents, so Describe
    /// and the tests read the body that moves.
    /// </summary>
    public static GameObject player01;
    public static GameObject player02;

    public static void Load()
    {
        // The tests' Launch calls Load again for each test, and Reset comes before any object is
        // made.
        Engine.Reset();
        // With the camera's orthographicSize of 7.2, ViewportToWorldPoint makes the view 2 * 7.2 *
        // 1080 / 1920 = 8.1 units wide.
        Screen.width = 1080;
        Screen.height = 1920;
        BuildWorld();
        BuildCanvas();
        BuildPrefabs();
        Engine.Load();
    }

    /// <summary>Runs frames for that long, with the mouse button held down or up.</summary>
    public static void Run(float seconds, bool held = false)
    {
        Input.mouseHeld = held;
        // The frame count is rounded: 0.5 seconds gives 30 frames, and zero or negative seconds
        // give none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            Engine.Frame(FrameTime);
        // The button is let go afterwards, so a later tap or wait runs with it up.
        Input.mouseHeld = false;
    }

    /// <summary>Clicks the active, interactable button of that name.</summary>
    public static bool Tap(string name)
    {
        // Several panels share button names (Button_Close, Button_Restart, Button_NoADS), so which
        // one a name reaches rests on what GameObject.Find returns.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.interactable)
            return false;
        // The listeners run before Tap returns; what they change shows on screen only after the
        // next frame runs.
        button.onClick.Invoke();
        return true;
    }

    /// <summary>What the screen shows: panels, texts, buttons, the characters and the items.</summary>
    public static string Describe()
    {
        var lines = new System.Collections.Generic.List<string>();
        // Only direct children of the canvas whose own active flag is set are listed as panels.
        lines.Add("panels: " + string.Join(", ", Enumerable.Range(0, canvas.transform.childCount)
            .Select(i => canvas.transform.GetChild(i).gameObject).Where(p => p.activeSelf).Select(p => p.name)));
        // Texts under inactive objects and empty texts are left out, and line breaks are flattened
        // to spaces.
        foreach (Text text in canvas.GetComponentsInChildren<Text>(false).Where(t => t.text != ""))
            lines.Add("  " + text.name + ": " + text.text.Replace("\n", " ").Trim());
        lines.Add("buttons: " + string.Join(", ", canvas.GetComponentsInChildren<Button>(false).Where(b => b.interactable).Select(b => b.name)));
        // Invariant formatting keeps a dot as the decimal mark whatever the machine's culture is.
        lines.Add(FormattableString.Invariant($"characters: {X(player01)} {X(player02)}"));
        // The prefab templates left the scene in Resources.Register, and both Saw and SpecialSaw
        // carry the "Saw" tag, so they are counted together.
        lines.Add(string.Join(", ", new[] { "Coin", "Saw", "Missile", "Laser" }.Select(tag => tag + " " + GameObject.FindGameObjectsWithTag(tag).Length)));
        return string.Join(Environment.NewLine, lines);
    }

    static string X(GameObject character)
    {
        // For example, x = -0.5 prints as "-0.50"; an inactive character prints "gone".
        return character.activeSelf ? character.transform.position.x.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) : "gone";
    }

    static void BuildWorld()
    {
        // The camera sits at y = -2.7 and z = -1, so a size of 7.2 shows y from -9.9 to 4.5, just
        // below the ground's top at -9. The MainCamera tag is what Camera.main looks for.
        GameObject camera = Add("Main Camera", null, 0, 0, "MainCamera");
        camera.transform.localPosition = new Vector3(0, -2.7f, -1);
        camera.AddComponent<Camera>().orthographicSize = 7.2f;
        camera.AddComponent<CameraControl>();
        camera.AddComponent<ScreenShake>();
        Add("AudioControl", null).AddComponent<AudioControl>();
        Add("LevelControl", null).AddComponent<LevelControl>();
        Add("PlayerControl", null).AddComponent<PlayerControl>();

        GameObject clouds = Add("Clouds", null);
        clouds.AddComponent<CloudControl>();
        Add("Cloud01", clouds, -4, 8);
        Add("Cloud02", clouds, 1, 6);
        Add("Cloud03", clouds, 5, 9);

        // The ground's top is at y = -9. Ground2 lies half a unit lower, inside the ground, so
        // that coins bounce on Ground while special saws, which pass through it, stop on Ground2.
        Box(Add("Ground", null, 0, -10, "Ground"), 30, 2);
        Box(Add("Ground2", null, 0, -10.5f, "Ground2"), 30, 2);
        // The borders' inner edges are the edges of the zoomed-out view, 12.42 wide. They reach
        // well above it, since a coin taken again from the pool keeps its velocity and may rise.
        Box(Add("Border_Left", null, -7.21f, 0, "Border"), 2, 60);
        // Each border is 2 wide, so its inner edge is at 7.21 - 1 = 6.21, half of 12.42; at 60
        // tall it spans y from -30 to 30.
        Box(Add("Border_Right", null, 7.21f, 0, "Border"), 2, 60);

        GameObject players = Add("Players", null);
        player01 = AddCharacter(players, "Player01", PlayerType.PLAYER01, -0.5f);
        player02 = AddCharacter(players, "Player02", PlayerType.PLAYER02, 0.5f);
    }

    static GameObject AddCharacter(GameObject players, string name, PlayerType type, float x)
    {
        GameObject player = Add(name, players);
        // Its 0.8 high box at y = -8.5 reaches down to -8.9, just above the ground's top. Being
        // kinematic, it is moved only by script, not by gravity.
        GameObject character = Add("Character", player, x, -8.5f, "Player");
        character.AddComponent<Player>().playerType = type;
        character.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(character, 0.8f, 0.8f);
        Add("Coin_Eat", character).AddComponent<ParticleSystem>();
        // The shadow is the character's sibling, at the ground's top.
        Add("Character_Shadow", player, x, -9);
        return character;
    }

    static void BuildCanvas()
    {
        canvas = Add("Canvas", null);
        canvas.AddComponent<GameControl>();

        GameObject main = Add("MainPanel", canvas);
        main.AddComponent<MainPanel>();
        Buttons(main, "Button_MainMenu_Start", "Button_MainMenu_Setting", "Button_MainMenu_Shop", "Button_MainMenu_NoADS");

        // Every panel made inactive here is hidden at load; only MainPanel and ReceivePanel start
        // active.
        GameObject game = Add("GamePanel", canvas, 0, 0, "Untagged", false);
        // A path with a slash makes the parent first, then the text object under it, e.g.
        // CoinBg_Image then Coin_Text.
        Texts(game, "CoinBg_Image/Coin_Text", "LevelBg_Image/Day_Text");
        AddLoveBar(game);
        Texts(game, "Tip_Text");
        Add("Finger", game);
        Texts(game, "SpawnedText", "RecycledText", "TotalText");

        GameObject setting = Add("SettingPanel", canvas, 0, 0, "Untagged", false);
        setting.AddComponent<SettingPanel>();
        Buttons(setting, "Button_Sound", "Button_Music", "Button_Shake", "Button_Close");
        // Path finds the existing Button_Sound child and puts Sound_Text under it, rather than
        // making a second Button_Sound.
        Texts(setting, "Button_Sound/Sound_Text", "Button_Music/Music_Text", "Button_Shake/Shake_Text");

        GameObject shop = Add("ShopPanel", canvas, 0, 0, "Untagged", false);
        shop.AddComponent<ShopPanel>();
        Buttons(shop, "Button_Close");

        GameObject continuePanel = Add("ContinuePanel", canvas, 0, 0, "Untagged", false);
        continuePanel.AddComponent<ContinuePanel>();
        Texts(continuePanel, "Pop_Image/CountDown_Text");
        // Pop_Image already exists from the line before, so the bar joins the same parent.
        Path(continuePanel, "Pop_Image/CountDown_Bar01").AddComponent<Image>();
        Texts(continuePanel, "Pop_Image/Percent_Text");
        Buttons(continuePanel, "Button_Continue", "Button_Restart", "Button_Close");

        // Active at load, so that its buttons are set up; GameControl hides it at once.
        GameObject receive = Add("ReceivePanel", canvas);
        receive.AddComponent<ReceivePanel>();
        Texts(receive, "CoinBg_Image/Coin_Text", "BigLevel_Text");
        AddLoveBar(receive);
        Buttons(receive, "Button_Receive", "Button_Next", "Button_Restart", "Button_Home", "Button_NoADS");

        Add("FailPanel", canvas, 0, 0, "Untagged", false).AddComponent<FailPanel>();
    }

    static void AddLoveBar(GameObject panel)
    {
        GameObject bar = Add("Love_Bar01", panel);
        bar.AddComponent<LoveBar>();
        // The bar's size is 400 by 30 UI units.
        bar.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 30);
        Texts(bar, "Level_Text", "NextLevel_Text", "BestScore_Text", "Score_Text");
        GameObject fill = Add("Love_Bar02", bar);
        fill.AddComponent<Image>();
        fill.AddComponent<RectTransform>();
    }

    static void BuildPrefabs()
    {
        GameObject coin = Add("Coin", null, 0, 0, "Coin");
        coin.AddComponent<Coin>();
        coin.AddComponent<SpriteRenderer>();
        // A non-kinematic body with mass 10, so the coin falls. A bounciness of 0.7 makes it
        // rebound from Ground.
        coin.AddComponent<Rigidbody2D>().mass = 10;
        Box(coin, 0.6f, 0.6f).bounciness = 0.7f;
        Add("Trail", coin);
        Prefab(coin);

        // Only the plain saw gets a Trail child.
        GameObject saw = AddItem("Saw", "Saw", ItemType.Saw);
        Add("Trail", saw);
        Prefab(saw);
        Prefab(AddItem("SpecialSaw", "Saw", ItemType.SpecialSaw));
        Prefab(AddItem("Missile", "Missile", ItemType.Missile));

        // The beam starts at the laser and reaches below the characters when it is lowered.
        GameObject laser = Add("Laser", null, 0, 0, "Laser");
        laser.AddComponent<Laser>();
        // The beam starts inactive. Centred 10.2 below the laser with a height of 20.4, its top is
        // at the laser and its bottom is 20.4 units lower.
        GameObject line = Add("LaserLine", laser, 0, -10.2f, "Untagged", false);
        line.AddComponent<LaserLine>();
        Box(line, 0.3f, 20.4f).isTrigger = true;
        Add("Laser_03", laser, 0, -0.3f);
        GameObject laser04 = Add("Laser_04", laser, 0, -0.6f);
        Add("Laser_Shrink", laser04).AddComponent<ParticleSystem>();
        Prefab(laser);

        GameObject heart = Add("LovingHeart", null);
        heart.AddComponent<ParticleSystem>();
        Prefab(heart);
        foreach (string effect in new[] { "Firework", "Character_Die", "Coin_Collide", "Saw_Collide", "Missile_Boom", "Coin_Rewards" })
            Prefab(Add(effect, null));
    }

    /// <summary>Saws fall at five times the script's default speed, 3 units a second.</summary>
    static GameObject AddItem(string name, string tag, ItemType type)
    {
        GameObject item = Add(name, null, 0, 0, tag);
        DropItem drop = item.AddComponent<DropItem>();
        drop.itemType = type;
        // Missiles keep the script's own moveRotateSpeed.
        if (type != ItemType.Missile)
            drop.moveRotateSpeed = 5f;
        item.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(item, 0.8f, 0.8f);
        return item;
    }

    static void Prefab(GameObject prefab)
    {
        // Resources.Load<GameObject> with this same path returns the registered object.
        Resources.Register(Constant.RES_PREFABS_PATH + "/" + prefab.name, prefab);
    }

    static GameObject Add(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        // Parenting comes before the position, so x and y are relative to the parent; a null
        // parent leaves a root object.
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        // The active flag is set last, after the tag, parent and position.
        go.SetActive(active);
        return go;
    }

    /// <summary>The object at that path under the parent, made with the parts that are missing.</summary>
    static GameObject Path(GameObject parent, string path)
    {
        foreach (string part in path.Split('/'))
            parent = parent.transform.Find(part)?.gameObject ?? Add(part, parent);
        return parent;
    }

    static void Texts(GameObject parent, params string[] paths)
    {
        foreach (string path in paths)
            Path(parent, path).AddComponent<Text>();
    }

    static void Buttons(GameObject parent, params string[] names)
    {
        foreach (string name in names)
            Path(parent, name).AddComponent<Button>();
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // The collider is returned so that callers can set its bounciness or isTrigger.
        return box;
    }
}

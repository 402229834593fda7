// The engine's part (see README.md): builds the world, scene 0, in code as its scene would hold it,
// each object named as the field that points at it. Sprites are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class World
{
    public static void Build()
    {
        // AddComponent runs Awake at once, so DataManager.DM and GameManager.GM are set, and the
        // save loaded, before any component added below wakes.
        new GameObject("DataManager").AddComponent<DataManager>();
        new GameObject("GameManager").AddComponent<GameManager>();

        GameObject player = Make("Player", null, 0, -20, rect: false);
        PlayerControl pc = player.AddComponent<PlayerControl>();
        Rigidbody playerRigid = player.AddComponent<Rigidbody>();
        // Kinematic, so the physics step in the stubs leaves the player at y -20 until something
        // changes it.
        playerRigid.isKinematic = true;
        GraspEff ropeEff = Make("ropeEff", player, 0, 0, rect: false).AddComponent<GraspEff>();

        GameObject camera = Make("Camera", null, 0, -16, rect: false);
        CameraFollow cf = camera.AddComponent<CameraFollow>();
        cf.player = player.transform;
        // Frame gives disabled scripts no Start, Update or LateUpdate, so the follow offset is
        // taken only once something enables this script.
        cf.enabled = false;
        GameObject light = Make("Light", null, 0, 10, rect: false);
        // Ground and GameControl start inactive and without a RectTransform. The two trailing
        // flags are active, then rect.
        GameObject ground = Make("Ground", null, 0, 0, false, false);
        GameObject gameControl = Make("GameControl", null, 0, 0, false, false);

        // Starts inactive; JobTests expects it shown after load only when no tutorial has been
        // saved.
        GameObject tutorialPage = Make("TutorialPage", null, 0, 0, false);
        tutorialPage.AddComponent<TutorialPage>();

        GameObject underWallCanvas = Make("UnderWallCanvas", null, 0, 0);
        // The start button starts hidden; JobTests expects it shown once the opening has played.
        Image startImg = Img("StartBtn", underWallCanvas, 0, -150, Color.white, false);
        ((RectTransform)startImg.transform).sizeDelta = new Vector2(300, 80);
        startImg.gameObject.AddComponent<StartBtn>();
        // A sprite rather than a UI element, so it has no RectTransform. JobTests expects it to
        // move from y 100 to 103 and fade to a clear colour.
        GameObject nameObj = Make("Name", underWallCanvas, 0, 100, rect: false);
        SpriteRenderer nameSprite = nameObj.AddComponent<SpriteRenderer>();
        Make("TBtn", underWallCanvas, 400, 250).AddComponent<TBtn>().T = tutorialPage;

        // Both pages are built before UnderWorldPage, which is handed them below.
        SwordPage sp = BuildSwordPage(player, pc);
        RopePage rp = BuildRopePage(player, pc, ropeEff);

        GameObject canvasGame = Make("Canvas_Game", null, 0, 0, false);
        StopPage stopPage = Make("StopPage", canvasGame, 0, 0, false).AddComponent<StopPage>();
        // Canvas_Game, StopPage and debugPage all start inactive, each one under the one before
        // it.
        stopPage.debugPage = Make("debugPage", stopPage.gameObject, 0, -100, false);

        // Awake runs inside AddComponent, before any field below is set. All the fields are in
        // place by the first Frame, where Start runs.
        UnderWorldPage uwp = Make("UnderWorldPage", null, 0, 0, rect: false).AddComponent<UnderWorldPage>();
        uwp.GameControl = gameControl;
        uwp.SP = sp;
        uwp.RP = rp;
        uwp.Ground = ground;
        uwp.StartBtnObj = startImg.gameObject;
        uwp.StartBtn = (RectTransform)startImg.transform;
        uwp.StartImg = startImg;
        uwp.UnderWallCanvas = underWallCanvas;
        uwp.LightTrans = light.transform;
        uwp.CameraTrans = camera.transform;
        // JobTests expects the camera to end the opening at cameraPosUW and cameraAngleUW, and the
        // camera and light to reach cameraAngleGP and lightAngleGP once the game starts.
        uwp.cameraPosUW = new Vector3(0, -18, -10);
        uwp.cameraAngleUW = new Vector3(-30, 0, 0);
        uwp.cameraAngleGP = new Vector3(10, 0, 0);
        uwp.lightAngleUW = new Vector3(10, 0, 0);
        uwp.lightAngleGP = new Vector3(50, -30, 0);
        uwp.PlayerTrans = player.transform;
        // JobTests expects the player's y to be between -19 and this height half a second after
        // StartGame.
        uwp.playHeight = 10;
        uwp.PlayerRigid = playerRigid;
        uwp.TutorialPage = tutorialPage;
        uwp.NameTrans = nameObj.transform;
        uwp.NameSprite = nameSprite;
        // In the stubs this curve falls linearly from 1 at time 0 to 0 at time 1, so
        // Evaluate(0.25) gives 0.75.
        uwp.downCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        uwp.FlyForce = 1500;
        uwp.CF = cf;
        uwp.Canvas_Game = canvasGame;

        // Three texts side by side, at x -200, 0 and 200, under this object at y -400.
        XMLManagerControl xml = Make("XMLManagerControl", null, 0, -400).AddComponent<XMLManagerControl>();
        xml.intText = Txt("intText", xml.gameObject, -200, 0);
        xml.stringText = Txt("stringText", xml.gameObject, 0, 0);
        xml.showText = Txt("showText", xml.gameObject, 200, 0);
    }

    static SwordPage BuildSwordPage(GameObject player, PlayerControl pc)
    {
        SwordPage sp = Make("SwordPage", null, 0, 0, false).AddComponent<SwordPage>();
        GameObject page = sp.gameObject;
        sp.PC = pc;
        // The sword lists run in parallel by index 0 to 3, the index PlayerData.SwordIndex stores;
        // JobTests saves 2 and expects Frost.
        sp.swordName = new List<string> { "Thorn", "Ember", "Frost", "Void" };
        sp.swordAddition = new List<string> { "NULL", "Burns what it cuts", "Slows what it cuts", "Cuts through walls" };
        sp.swordSpriteColor = new List<Color> { new Color(0.8f, 0.8f, 0.8f, 1), new Color(1, 0.4f, 0.1f, 1), new Color(0.4f, 0.8f, 1, 1), new Color(0.5f, 0.2f, 0.7f, 1) };
        // Per-sword cut values by the same index: Ember, index 1, gets exclude 1, minimum speed 4
        // and loss 0.4.
        float[] exclude = { 0.5f, 1, 1.5f, 2 }, minSpeed = { 5, 4, 3, 2 }, loss = { 0.5f, 0.4f, 0.3f, 0.2f };
        sp.swordObject = new List<GameObject>();
        sp.swordPrefab = new List<Sword>();
        sp.swordSprite = new List<Sprite>();
        for (int i = 0; i < 4; i++)
        {
            // Each sword is an active child of the player at x 0.5; JobTests expects only the
            // chosen one to stay shown.
            Sword sword = Make(sp.swordName[i], player, 0.5f, 0, rect: false).AddComponent<Sword>();
            sword.cutExcludeDistance = exclude[i];
            sword.cutMinSpeed = minSpeed[i];
            sword.cutLossVelocity = loss[i];
            sp.swordObject.Add(sword.gameObject);
            sp.swordPrefab.Add(sword);
            // Sprites hold only a name, which Program.Show prints after the image's colour.
            sp.swordSprite.Add(new Sprite { name = sp.swordName[i] });
        }
        sp.SwordMain = Img("SwordMain", page, 0, 0, Color.white);
        // The shadow sits 10 right and 10 down from the main image.
        sp.SwordShadow = Img("SwordShadow", page, 10, -10, Color.white);
        sp.SwordHighlight = Img("SwordHighlight", page, 0, 0, Color.white);
        sp.SwordNameText = Txt("SwordNameText", page, 0, -220);
        sp.SwordNameTrans = sp.SwordNameText.transform;
        sp.SwordAdditionText = Txt("SwordAdditionText", page, 0, -270);
        // The sign starts clear; its other colour is kept in the next field.
        sp.SwordAdditionSign = Img("SwordAdditionSign", page, -150, -270, Color.clear);
        sp.SwordAdditionSign_initColor = new Color(1, 0.8f, 0.3f, 1);
        // With a height record of 60, JobTests expects Thorn and Ember open, and Frost locked with
        // "100" on the lock text.
        sp.unlockHeight = new[] { 0, 50, 100, 200 };
        // BuildLock fills LockText, L0 and L1 directly through its out parameters.
        sp.Lock = BuildLock(page, out sp.LockText, out sp.L0, out sp.L1);
        // Every property bar hangs from this centre at x 300. DecorationP and CutExcludeP both
        // point at 0 degrees, and the other two at 120 and 240.
        sp.SimplePropertyTrans = Make("SimplePropertyTrans", page, 300, 0).transform;
        sp.DecorationP = Bar("DecorationP", sp.SimplePropertyTrans, 0);
        sp.CutExcludeP = Bar("CutExcludeP", sp.SimplePropertyTrans, 0);
        sp.CutForceP = Bar("CutForceP", sp.SimplePropertyTrans, 120);
        sp.CutLossP = Bar("CutLossP", sp.SimplePropertyTrans, 240);
        sp.cutExcludeRange = new Vector2(0, 2);
        sp.cutForceRange = new Vector2(0, 10);
        sp.cutLossRange = new Vector2(0, 1);
        // These text objects start inactive at the page origin; JobTests expects one to open at
        // its bar's tip.
        sp.cutExcludeTextTrans = Make("cutExcludeTextTrans", page, 0, 0, false).transform;
        sp.cutForceTextTrans = Make("cutForceTextTrans", page, 0, 0, false).transform;
        sp.cutLossTextTrans = Make("cutLossTextTrans", page, 0, 0, false).transform;
        return sp;
    }

    static RopePage BuildRopePage(GameObject player, PlayerControl pc, GraspEff ropeEff)
    {
        RopePage rp = Make("RopePage", null, 0, 0, false).AddComponent<RopePage>();
        GameObject page = rp.gameObject;
        rp.PC = pc;
        rp.ropeEff = ropeEff;
        // The rope lists run by index 0 to 2, the index PlayerData.RopeIndex stores.
        rp.ropeName = new[] { "Hemp", "Chain", "Vine" };
        Color[] colors = { new Color(0.8f, 0.6f, 0.3f, 1), new Color(0.6f, 0.6f, 0.7f, 1), new Color(0.2f, 0.8f, 0.3f, 1) };
        float[] length = { 10, 15, 20 }, speed = { 20, 30, 40 }, force = { 50, 60, 80 }, control = { 30, 20, 10 };
        rp.ropePrefab = new List<Rope>();
        for (int i = 0; i < 3; i++)
        {
            // Unlike the swords, the ropes start inactive and without a RectTransform.
            Rope rope = Make(rp.ropeName[i], player, 0, 0, false, false).AddComponent<Rope>();
            rope.ropeColor = new Gradient();
            // Blends from the rope's colour at 0 to white at 1, with full alpha throughout; for
            // Hemp, Evaluate(0.5) gives (0.9, 0.8, 0.65, 1).
            rope.ropeColor.SetKeys(
                new[] { new GradientColorKey { color = colors[i], time = 0 }, new GradientColorKey { color = Color.white, time = 1 } },
                new[] { new GradientAlphaKey { alpha = 1, time = 0 } });
            rope.maxLength = length[i];
            rope.stretchSpeed = speed[i];
            rope.dragForce_Player = force[i];
            rope.dragMinAngle_Player = control[i];
            rp.ropePrefab.Add(rope);
        }
        rp.RopeMain = Img("RopeMain", page, 0, 0, Color.white);
        rp.RopeShadow = Img("RopeShadow", page, 10, -10, Color.white);
        rp.RopeName = Txt("RopeName", page, 0, -220);
        rp.RopeNameTrans = rp.RopeName.transform;
        // With a record of 60, JobTests expects Hemp and Chain open, and Vine locked with "100".
        rp.unlockHeight = new[] { 0, 50, 100 };
        rp.Lock = BuildLock(page, out rp.LockText, out rp.L0, out rp.L1);
        rp.SimplePropertyTrans = Make("SimplePropertyTrans", page, 300, 0).transform;
        // The rope bars point at 0, 0, 90, 180 and 270 degrees, so DecorationP shares LengthP's
        // direction.
        rp.DecorationP = Bar("DecorationP", rp.SimplePropertyTrans, 0);
        rp.LengthP = Bar("LengthP", rp.SimplePropertyTrans, 0);
        rp.SpeedP = Bar("SpeedP", rp.SimplePropertyTrans, 90);
        rp.ForceP = Bar("ForceP", rp.SimplePropertyTrans, 180);
        rp.ControlP = Bar("ControlP", rp.SimplePropertyTrans, 270);
        rp.lengthRange = new Vector2(0, 20);
        rp.speedRange = new Vector2(0, 40);
        rp.forceRange = new Vector2(0, 100);
        rp.controlRange = new Vector2(0, 45);
        rp.LengthTextTrans = Make("LengthTextTrans", page, 0, 0, false).transform;
        rp.SpeedTextTrans = Make("SpeedTextTrans", page, 0, 0, false).transform;
        rp.ForceTextTrans = Make("ForceTextTrans", page, 0, 0, false).transform;
        rp.ControlTextTrans = Make("ControlTextTrans", page, 0, 0, false).transform;
        return rp;
    }

    static GameObject BuildLock(GameObject page, out Text lockText, out Image l0, out Image l1)
    {
        GameObject lockObj = Make("Lock", page, 0, 120, false);
        lockText = Txt("LockText", lockObj, 0, -40);
        l0 = Img("L0", lockObj, 0, 0, Color.white);
        l1 = Img("L1", lockObj, 0, 20, Color.white);
        return lockObj;
    }

    static GameObject Make(string name, GameObject parent, float x, float y, bool active = true, bool rect = true)
    {
        GameObject o = new GameObject(name);
        // This must come before the parent and position are set. The new RectTransform replaces
        // the Transform and takes over only its parent, not its position.
        if (rect) o.AddComponent<RectTransform>();
        o.transform.parent = parent?.transform;
        // Positions are local to the parent and add up along parents, so StartBtn at (0, -150)
        // under the canvas at (0, 0) ends up at (0, -150).
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    static Image Img(string name, GameObject parent, float x, float y, Color color, bool active = true)
    {
        Image image = Make(name, parent, x, y, active).AddComponent<Image>();
        image.color = color;
        return image;
    }

    /// <summary>
    /// Texts are always made active, with a RectTransform, at the given local position.
    /// </summary>
    static Text Txt(string name, GameObject parent, float x, float y) => Make(name, parent, x, y).AddComponent<Text>();

    static RectTransform Bar(string name, Transform center, float angle)
    {
        RectTransform bar = (RectTransform)Make(name, center.gameObject, 0, 0).transform;
        // Turns the bar about z only; Transform.up then points along it, giving (-1, 0, 0) at 90
        // degrees.
        bar.eulerAngles = new Vector3(0, 0, angle);
        // Every bar starts 40 wide and 60 high; JobTests expects heights such as 120 or 140 once a
        // page shows its item.
        bar.sizeDelta = new Vector2(40, 60);
        return bar;
    }
}

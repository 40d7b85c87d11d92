// The scenes as the editor would have laid them out, built in code. Art, fonts and skins are blank
// placeholders.
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// Positions given to Obj are world positions, even for children.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("master", Master);
        EngineHost.RegisterScene("Main", Menu);
        foreach (LevelData level in LevelData.LoadLevelDataFromXML(false))
        {
            string name = level.LevelName;
            // The name is copied per level, so each scene builds its track under its own level
            // name.
            EngineHost.RegisterScene(name, () => Track(name));
        }
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static GUISkin Skin()
    {
        GUIStyle[] styles = new GUIStyle[12];
        for (int i = 0; i < styles.Length; i++)
        {
            styles[i] = new GUIStyle { name = "style" + i };
            // Each of the 12 styles gets a 64x64 active background with the same name, style0 to
            // style11.
            styles[i].active.background = new Texture2D(64, 64) { name = "style" + i };
        }
        return new GUISkin { customStyles = styles };
    }

    static void Gui(BaseGUIFunctions gui, AudioSource buttonSound)
    {
        gui.ButtonSound = buttonSound;
        // The four sizes share one array of four fonts.
        gui.GUIFont_10 = gui.GUIFont_20 = gui.GUIFont_30 = gui.GUIFont_40 = new[] { new Font(), new Font(), new Font(), new Font() };
        gui.FontSkin_10 = new GUISkin();
        gui.FontSkin_20 = new GUISkin();
        gui.FontSkin_30 = new GUISkin();
        gui.FontSkin_40 = new GUISkin();
    }

    static void Master()
    {
        GameObject global = Obj("GlobalMain");
        // GlobalMain must come before InAppBillingListener. The listener takes GlobalMain from its
        // own object when it is enabled.
        Gui(global.AddComponent<GlobalMain>(), null);
        global.GetComponent<GlobalMain>().MenuSkin = Skin();
        global.AddComponent<InAppBillingListener>();
        Obj("AdMobAndroidBanner").AddComponent<AdMobAndroidAdapter>();
        Obj("TapJoyBehaviour").AddComponent<TapJoyBehaviour>();
    }

    static void Menu()
    {
        MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
        menu.MenuSkin = Skin();
        menu.MenuOptionsSkin = Skin();
        // The centre track of the carousel sits in the middle of the 1024 layout.
        menu.initialplayModeButtonOffsetx = 364;
        Obj("MainMusic").AddComponent<AudioSource>().Play();
        Gui(menu, Obj("ButtonSound").AddComponent<AudioSource>());
    }

    static void Track(string name)
    {
        GameMain game = Obj("Player").AddComponent<GameMain>();
        LevelGui gui = Obj("LevelGUI").AddComponent<LevelGui>();
        gui.MenuSkin = Skin();
        gui.MenuOptionsSkin = Skin();
        Gui(gui, gui.gameObject.AddComponent<AudioSource>());

        game.TractorList = new GameObject[3];
        game.CameraTargerTractorList = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // All three tractors stand at the origin, tagged CarControlObject.
            GameObject tractor = Obj("tractor_" + (i + 1), tag: "CarControlObject");
            tractor.AddComponent<Rigidbody>();
            tractor.AddComponent<MeshRenderer>();
            CarControll car = tractor.AddComponent<CarControll>();
            car.engineSound = tractor.AddComponent<AudioSource>();
            car.GearRatio = new[] { 4.3f, 2.7f, 1.9f, 1.4f, 1.1f };
            car.RearWheelDrive = true;
            car.MaxFuel = 100;
            car.CurrentFuel = 100;
            car.FrontLeftWheel = Obj("wheel_front_left", tractor, -1, 0, 1.5f).AddComponent<WheelCollider>();
            car.FrontRightWheel = Obj("wheel_front_right", tractor, 1, 0, 1.5f).AddComponent<WheelCollider>();
            car.BackLeftWheel = Obj("wheel_back_left", tractor, -1, 0, -1.5f).AddComponent<WheelCollider>();
            car.BackRightWheel = Obj("wheel_back_right", tractor, 1, 0, -1.5f).AddComponent<WheelCollider>();
            car.MassCenter = Obj("mass_center", tractor, 0, -0.5f, 0);
            // This PlayerObjects tag is the one listed in the cow's ActivatorTagList and the
            // fence's DestroyerTagList.
            Obj("tractor_" + (i + 1) + "_body", tractor, 0, 1, 0, "PlayerObjects").AddComponent<Collider>();
            Obj("blob_shadow", tractor, 0, 3, 0).AddComponent<Projector>();
            GameObject target = Obj("tractor_" + (i + 1) + "_camera_target", tractor, 0, 2, 0);
            target.AddComponent<AudioSource>().enabled = false;
            game.TractorList[i] = tractor;
            // TractorList and CameraTargerTractorList share an index, so target i belongs to
            // tractor i.
            game.CameraTargerTractorList[i] = target.transform;
        }

        game.UtanfutoList = new GameObject[2];
        game.UT_ConnectedBody = new Rigidbody[2];
        game.CargoListUT01 = new GameObject[7];
        game.CargoListUT02 = new GameObject[7];
        for (int t = 0; t < 2; t++)
        {
            // Trailers and cargo start inactive, 6 behind the origin.
            GameObject trailer = Obj("trailer_" + (t + 1), null, 0, 0, -6);
            game.UT_ConnectedBody[t] = trailer.AddComponent<Rigidbody>();
            trailer.AddComponent<UtProperties>();
            trailer.SetActive(false);
            game.UtanfutoList[t] = trailer;
            GameObject[] cargoList = t == 0 ? game.CargoListUT01 : game.CargoListUT02;
            for (int c = 0; c < 7; c++)
            {
                GameObject cargo = Obj("cargo_" + (t + 1) + "_" + (c + 1), null, 0, 0, -6);
                for (int p = 0; p < 3; p++)
                {
                    // Three pieces sit side by side at x -1, 0 and 1.
                    GameObject piece = Obj("cargo_" + (t + 1) + "_" + (c + 1) + "_piece_" + (p + 1), cargo, p - 1, 1, -6);
                    piece.AddComponent<Rigidbody>();
                    piece.AddComponent<CargoBehaviour>();
                }
                cargo.SetActive(false);
                cargoList[c] = cargo;
            }
        }

        GameObject camera = Obj("MainCamera", null, 10, 8, 0);
        CameraAttacher attacher = camera.AddComponent<CameraAttacher>();
        attacher.ambientSound = camera.AddComponent<AudioSource>();
        attacher.coinTakenSound = camera.AddComponent<AudioSource>();
        attacher.raceEndSound = camera.AddComponent<AudioSource>();
        attacher.gongSound = camera.AddComponent<AudioSource>();
        attacher.buttonSound = camera.AddComponent<AudioSource>();
        camera.AddComponent<CarSmoothFollow>();

        // The start is at z 20 and the finish at z 400, with the cheat gate 5 short of it at 395.
        GameObject start = Obj("checkpoint_start_Prefab", null, 0, 0, 20, "checkpoint_start");
        start.AddComponent<Collider>();
        start.AddComponent<CheckPointBehaviour>();
        GameObject finish = Obj("checkpoint_finish_Prefab", null, 0, 0, 400, "checkpoint_end");
        finish.AddComponent<Collider>();
        GameObject cheatGate = Obj("cheat_gate", null, 0, 0, 395);
        cheatGate.AddComponent<Collider>();
        finish.AddComponent<CheckPointBehaviour>().mCheatGate = cheatGate;

        foreach (string coinTag in new[] { "Coin5", "Coin10" })
        {
            // These objects are named coin5 and coin10, tagged Coin5 and Coin10, and placed at z
            // 50 and 100.
            GameObject coin = Obj(coinTag.ToLowerInvariant(), null, 0, 1, coinTag == "Coin5" ? 50 : 100, coinTag);
            coin.AddComponent<Collider>();
            coin.AddComponent<MeshRenderer>();
            coin.AddComponent<CoinBehaviour>();
            Obj(coin.name + "_sparks", coin, 0, 1, coin.transform.position.z).AddComponent<ParticleSystem>();
        }
        Obj("coinsRingSound").AddComponent<AudioSource>();
        Obj("plants_grass_null");
        Obj("plants_high_null");

        GameObject windmill = Obj("windmill", null, 30, 0, 60);
        windmill.AddComponent<WindirPropellerBehaviour>();
        Obj("windpropeller_head", windmill, 30, 12, 60);
        Obj("buzzer", null, 5, 2, 30).AddComponent<MoveBuzzer>();

        GameObject cow = Obj("cow", null, 8, 0, 0);
        cow.AddComponent<Rigidbody>();
        GameObject cowModel = Obj("cow_model", cow, 8, 0, 0);
        cowModel.AddComponent<Animation>();
        // The dead cow starts inactive.
        GameObject deadCow = Obj("cow_dead", cow, 8, 0, 0);
        deadCow.SetActive(false);
        AnimatedAnimalBehaviour animal = cow.AddComponent<AnimatedAnimalBehaviour>();
        animal.ActivatorTagList = new List<string> { "PlayerObjects" };
        animal.AnimationList = new List<string> { "idle", "walk", "eat" };
        // Index 1 of AnimationList is "walk".
        animal.movementAnimationIndex = 1;
        animal.AnimationObject = cowModel;
        animal.DestroyedAnimalObject = deadCow;
        animal.DoesntBlockMovementTagList = new List<string> { "Terrain" };

        GameObject fence = Obj("fence", null, -8, 0, 15);
        GameObject whole = Obj("fence_whole", fence, -8, 0, 15);
        whole.AddComponent<Rigidbody>();
        GameObject wreck = Obj("fence_wreck", fence, -8, 0, 15);
        for (int p = 0; p < 3; p++)
        {
            // The pieces stand at x -9, -8 and -7, around the fence at -8.
            GameObject piece = Obj("fence_piece_" + (p + 1), wreck, p - 9, 0, 15);
            piece.AddComponent<Rigidbody>();
            AssistantBehaviour assistant = piece.AddComponent<AssistantBehaviour>();
            assistant.DisablePhysicAfterDestroy = true;
            assistant.IsDisapear = true;
            assistant.DisapearTime = 3;
            assistant.DestroyAfterDisapear = true;
        }
        // The wreck starts inactive while the whole fence stands.
        wreck.SetActive(false);
        ZendenixBehaviour destructible = fence.AddComponent<ZendenixBehaviour>();
        destructible.StandardObject = whole;
        destructible.AssistantObject = wreck;
        destructible.DestroyerTagList = new List<string> { "PlayerObjects" };

        GameObject blood = Obj("blood", null, 12, 0, 5);
        blood.AddComponent<MeshRenderer>();
        blood.AddComponent<BloodBehaviour>();
        GameObject splash = Obj("splash", null, -5, 0, 80);
        // The emitter sits on the splash object itself.
        splash.AddComponent<SplashEffectBehaviour>().splashEmitter = splash.AddComponent<ParticleEmitter>();
        Obj("smoke", null, 3, 1, 10).AddComponent<TimedObjectDestructorBehaviour>().timeOut = 2;
    }
}

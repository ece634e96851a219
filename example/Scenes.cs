// The host's part: the three scenes and every prefab, built as the scene files would hold them,
// as blank placeholders (no art) with the components, references, tags, clips and inspector values
// the scripts use.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Theme count: it sizes the fence and ground-material arrays and the per-theme prefab loop,
    /// and it matches PlayerPrefab's index / 8, so 32 players split into 4 themes of 8 (player 17
    /// is theme 2).
    /// </summary>
    const int NumOfThema = 4;
    /// <summary>
    /// Set by Prefabs and handed to the map; Register also tests it for null so the prefabs are
    /// built only on the first boot.
    /// </summary>
    static GameObject[] _Arr_Fence;

    /// <summary>
    /// A child of a RectTransform gets its own RectTransform so UI children stay rect-based. The
    /// parent is set before localPosition, so x, y and z are relative to the parent; activation
    /// comes last.
    /// </summary>
    static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true) where T : Component =>
        New(name, parent, x, y, z, active).AddComponent<T>();

    /// <summary>
    /// Builds a clip whose events call the named functions at the given times; House's "Ring" clip,
    /// for example, calls ShowEnemy at 0.5 of its 1-second length.
    /// </summary>
    static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
        return clip;
    }

    /// <summary>
    /// Marks the collider as a trigger, so contacts reach OnTriggerEnter (as in Aim) instead of
    /// blocking movement.
    /// </summary>
    static T Trigger<T>(GameObject go) where T : Collider
    {
        var col = go.AddComponent<T>();
        col.isTrigger = true;
        return col;
    }

    /// Gives each unset GameObject or engine-component field of a view a blank child object named after it.
    static void Fill(MonoBehaviour view, Transform parent = null, params string[] skip)
    {
        // Only public instance fields are examined, so private references in a view are never
        // filled.
        foreach (var f in view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Skips fields that already hold a value, fields named in skip, and any type that is
            // neither GameObject nor a component from the engine's own assembly. Script types such
            // as GameManager therefore stay null for the caller to wire.
            if (f.GetValue(view) != null || skip.Contains(f.Name) || (t != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly)))
                continue;
            // Leading underscores are dropped from the name, so _Text_Count becomes a child
            // "Text_Count"; without a parent argument it hangs under the view itself.
            var go = New(f.Name.TrimStart('_'), parent ?? view.transform);
            // A GameObject field gets the new object, and a Transform-typed field gets the
            // object's existing transform, since every GameObject already has one. Any other type
            // is added through AddComponent<T>, built by reflection because T is known only at run
            // time.
            object value = t == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(t) ? go.transform
                : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
            f.SetValue(view, value);
        }
    }

    /// The scene's language control, on the language table that the build copies beside the program.
    static LanguageControl Language()
    {
        var lang = Add<LanguageControl>("LanguageControl");
        // The table is read from Resources/Language.xml under the program's base directory;
        // File.ReadAllText throws if it is absent.
        lang.GameAsset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Language.xml")));
        return lang;
    }

    public static void Register()
    {
        // Scene builders are registered by build index: 0 is the main game, 1 character select and
        // 2 the gatcha, matching SceneManager.LoadScene(0) in Boot.
        UnityEngine.SceneManagement.SceneManager.Register(0, MainScene);
        UnityEngine.SceneManagement.SceneManager.Register(1, SelectScene);
        UnityEngine.SceneManagement.SceneManager.Register(2, GatchaScene);
        // Prefabs assigns _Arr_Fence first, so later calls to Register, such as a second Boot,
        // skip the prefab build.
        if (_Arr_Fence == null) Engine.BuildAssets(Prefabs);
    }

    /// <summary>
    /// Resource keys here must match the paths AssetLoader builds, for example "Player/Player_5" or
    /// "EndMotion/EndMotion_3_2". Fences are not registered in Resources; they reach MapManager
    /// only through _Arr_Fence.
    /// </summary>
    static void Prefabs()
    {
        _Arr_Fence = Enumerable.Range(0, NumOfThema).Select(t => New("Fence_" + t)).ToArray();
        // Thirty-two characters, each with a player prefab, an end prefab, a character and a gray
        // character.
        for (int i = 0; i < 32; i++)
        {
            Resources.Register("Player/Player_" + i, PlayerPrefab(i));
            var end = New("PlayerEnd_" + i);
            Add<Animator>("Model", end.transform).clips = new[] { Clip("OTL", 1f) };
            Resources.Register("PlayerEnd/PlayerEnd_" + i, end);
            Resources.Register("Character/Character_" + i, Add<Animator>("Character_" + i).gameObject);
            Resources.Register("GrayCharacter/GrayCharacter_" + i, Add<Animator>("GrayCharacter_" + i).gameObject);
        }
        for (int t = 0; t < NumOfThema; t++)
        {
            Resources.Register("Owner/Owner_" + t, OwnerPrefab(t));
            Resources.Register("Cop/Cop_" + t, New("CopModel_" + t));
            Resources.Register("Car/Car_" + t, New("CarModel_" + t));
            Resources.Register("Barricade/Barricade_" + t, New("Barricade_" + t));
            Resources.Register("Helicopter/Helicopter_" + t, HelicopterPrefab(t));
            // Die indices 0 to 4 per theme; ResultView's slot 5 is built in the scene by Result
            // instead.
            for (int d = 0; d < 5; d++)
                Resources.Register("EndMotion/EndMotion_" + d + "_" + t, EndMotionPrefab("EndMotion_" + d + "_" + t, null).gameObject);
        }
    }

    static GameObject PlayerPrefab(int index)
    {
        var go = New("Player_" + index);
        // Aim.OnTriggerEnter recognises the player by this tag.
        go.tag = "Player";
        var player = go.AddComponent<Player>();
        player._Int_Index = index;
        // Eight characters per theme: index 0–7 gives theme 0 and 24–31 theme 3.
        player._Int_ThemeIndex = index / 8;
        player._Animator = go.AddComponent<Animator>();
        player._Rigidbody = go.AddComponent<Rigidbody>();
        player._Agent = go.AddComponent<NavMeshAgent>();
        // The agent starts disabled, so the prefab does not begin under agent control.
        player._Agent.enabled = false;
        player._Particle_Imotal = go.AddComponent<ParticleSystem>();
        player._Clip_Player = new AudioClip { name = "Voice_" + index };
        player._Float_RotateSpeed = 180f;
        player._Float_MoveSpeed = 4f;
        var col = go.AddComponent<CapsuleCollider>();
        col.radius = 0.4f;
        // Centre at 0.9 with height 1.8 puts the capsule's bottom on the ground.
        col.center = new Vector3(0, 0.9f, 0);
        col.height = 1.8f;
        return go;
    }

    static GameObject OwnerPrefab(int thema)
    {
        var go = New("Owner_" + thema);
        var enemy = go.AddComponent<Enemy>();
        enemy.pathfinder = go.AddComponent<NavMeshAgent>();
        enemy.pathfinder.speed = 3f;
        // The owner's collider is a trigger, raised 1 unit above the feet.
        enemy._Collider = Trigger<CapsuleCollider>(go);
        enemy._Collider.center = new Vector3(0, 1, 0);
        enemy._Float_DoorTime = 1f;
        return go;
    }

    static GameObject HelicopterPrefab(int thema)
    {
        var go = New("Helicopter_" + thema);
        var helicopter = go.AddComponent<Helicopter>();
        helicopter._Rigidbody = go.AddComponent<Rigidbody>();
        helicopter._Col = Trigger<BoxCollider>(go);
        helicopter._Col.size = new Vector3(3, 2, 3);
        helicopter._Pos_Start = new Vector3(12, 0, 0);
        helicopter._Int_NumOfPath = 8;
        helicopter._Float_Distance_x = 8f;
        helicopter._Float_Distance_z = 12f;
        helicopter._Float_MoveSpeed = 6f;
        helicopter._Float_RotateTime = 0.5f;
        return go;
    }

    /// <summary>
    /// The prefab's Motion child holds the animator and the anchor the player is placed under; the
    /// parent is null for prefabs and ResultView's transform for the in-scene slot.
    /// </summary>
    static EndMotion EndMotionPrefab(string name, Transform parent)
    {
        var motion = Add<EndMotion>(name, parent);
        motion._GameObject = New("Motion", motion.transform);
        motion._Animator = motion._GameObject.AddComponent<Animator>();
        motion._Animator.clips = new[] { Clip("End", 1f) };
        motion._Tr_Player = New("PlayerAnchor", motion._GameObject.transform).transform;
        return motion;
    }

    static void MainScene()
    {
        var camera = New("Main Camera");
        // The camera script's per-theme arrays each have four entries, one per NumOfThema.
        var chasing = camera.AddComponent<ChasingCamera>();
        chasing._Camera = camera.AddComponent<Camera>();
        chasing._Light_A = Add<Light>("Light A", camera.transform);
        chasing._Light_B = Add<Light>("Light B", camera.transform);
        chasing._Arr_LightIntensity_A = new[] { 1f, 0.9f, 0.6f, 0.4f };
        chasing._Arr_LightIntensity_B = new[] { 0.5f, 0.4f, 0.3f, 0.2f };
        chasing._Arr_BackgroundColor = new[] { new Color(0.5f, 0.8f, 1f), new Color(1f, 0.8f, 0.5f), new Color(0.3f, 0.3f, 0.5f), new Color(0.1f, 0.1f, 0.2f) };
        chasing._Float_Speed = 0.1f;
        chasing._Vec3_OffSet = new Vector3(0, 30, 0);

        var map = New("Map").AddComponent<MapManager>();
        map._Tr_Fence = New("Fence", map.transform).transform;
        map._MesRender_Ground = Add<MeshRenderer>("Ground", map.transform);
        map._Arr_FencePrefab = _Arr_Fence;
        // One ground material per theme, named Ground_0 to Ground_3.
        map._Arr_GroundMaterial = Enumerable.Range(0, NumOfThema).Select(t => new Material { name = "Ground_" + t }).ToArray();

        var obstacles = New("Obstacles").AddComponent<ObstacleManager>();
        Town(obstacles);

        var canvas = New("Canvas");
        var ui = canvas.AddComponent<UIControl>();
        ui._IntroView = Add<IntroView>("IntroView", canvas.transform);
        // Every view except IntroView starts inactive, so scene 0 opens on the intro.
        ui._PlayView = Add<PlayView>("PlayView", canvas.transform, active: false);
        // Ten inactive combo slots; PlayView.SetCombo(index) indexes this array, so a combo index
        // must stay between 0 and 9.
        ui._PlayView._Arr_Combo = Enumerable.Range(0, 10).Select(i => New("Combo_" + i, ui._PlayView.transform, active: false)).ToArray();
        // Fill runs after the manual assignments so it only adds the PlayView fields still unset,
        // such as the score texts and the power image.
        Fill(ui._PlayView);
        ui._ContinueView = Add<ContinueView>("ContinueView", canvas.transform, active: false);
        // With 5, ContinueView shows 5, 4, 3, 2, 1 one second apart and then calls
        // GameManager.EndGame.
        ui._ContinueView._Int_CountTime = 5;
        Fill(ui._ContinueView);
        ui._ResultView = Result(canvas.transform);
        ui._SettingView = Add<SettingView>("SettingView", canvas.transform, active: false);
        // SettingView keeps a back reference to the UIControl that owns it.
        ui._SettingView._Uicontrol = ui;
        Fill(ui._SettingView);
        ui._TutorialView = New("TutorialView", canvas.transform, active: false);
        ui._Animator_Tutorial = ui._TutorialView.AddComponent<Animator>();
        ui._Animator_Tutorial.clips = new[] { Clip("ShowTuto_A", 1f), Clip("ShowTuto_B", 1f) };
        ui._Text_Tuto_0 = Add<Text>("Tuto_0", ui._TutorialView.transform);
        ui._Text_Tuto_1 = Add<Text>("Tuto_1", ui._TutorialView.transform);
        ui._Text_Tuto_2 = Add<Text>("Tuto_2", ui._TutorialView.transform);
        ui._InputManager = Add<InputManager>("InputManager", canvas.transform);
        // The ring button and input image start hidden; InputManager's Show methods switch them
        // on.
        ui._InputManager._Go_RingButton = New("RingButton", ui._InputManager.transform, active: false);
        ui._InputManager._Go_InputImage = New("InputImage", ui._InputManager.transform, active: false);
        ui._Text_Gold = Add<Text>("Gold", canvas.transform);

        var lang = Language();
        ui._LanguageControl = lang;
        ui._ResultView._Lang = lang;
        var sound = Add<SoundManager>("SoundManager");
        Fill(sound);
        var ad = Add<ADControl>("ADControl");

        var gm = Add<GameManager>("GameManager");
        gm._MainCamera = chasing;
        gm._MapManager = map;
        gm._UIControl = ui;
        gm._ObstacleManager = obstacles;
        gm._SoundManager = sound;
        gm._ADControl = ad;
        // Five entries, increasing by 15 from 15 to 75.
        gm._Arr_DifLevelUpTime = new[] { 15, 30, 45, 60, 75 };
        gm._Int_StartCoinNum = 5;
        gm._Float_MinCoinSpawnTime = 3f;
        gm._Float_MaxCoinSpawnTime = 6f;
        // A chained assignment evaluated right to left, so every listed view, the input manager
        // and the ad control all get the same GameManager.
        ui._GameManager = ui._IntroView._GameManager = ui._PlayView._GameManager = ui._ContinueView._GameManager = ui._ResultView._GameManager
            = ui._SettingView._GameManager = ui._InputManager._GameManager = ad._GameManager = gm;
    }

    /// Four sections of two blocks of two houses on a grid of 8, cops and cars on the roads, coins.
    static void Town(ObstacleManager obstacles)
    {
        Transform town = obstacles.transform;
        obstacles._Arr_Section = new Section[4];
        for (int s = 0; s < 4; s++)
        {
            // Section offsets follow s: 0 is (-1, +1), 1 is (+1, +1), 2 is (-1, -1), 3 is (+1,
            // -1). Times 8 they give centres at (±8, 0, ±8).
            int sx = s % 2 == 0 ? -1 : 1, sz = s < 2 ? 1 : -1;
            var section = Add<Section>("Section_" + s, town, 8 * sx, 0, 8 * sz);
            section._Arr_Block = new Block[2];
            for (int b = 0; b < 2; b++)
            {
                // Blocks sit at z +4 and -4 within the section, and houses at x ±4 within a block;
                // section 3, block 1, second house lands at (12, 0, -12).
                var block = Add<Block>("Block_" + b, section.transform, 0, 0, b == 0 ? 4 : -4);
                block._Arr_House = new[] { House(block.transform, -4), House(block.transform, 4) };
                section._Arr_Block[b] = block;
            }
            // Two barricade spots per section: the section origin and 4 units along x;
            // Section.GetBarricadeSpot picks one at random.
            section._Arr_BarricadeSpot = new[] { New("BarricadeSpot_0", section.transform).transform, New("BarricadeSpot_1", section.transform, 4).transform };
            obstacles._Arr_Section[s] = section;
        }
        // Cop_0 starts on the road at z 8 with _IsMove_X true, and Cop_1 at z -8 with it false.
        obstacles._Arr_Cops = new[] { Cop("Cop_0", town, 0, 8, true), Cop("Cop_1", town, 0, -8, false) };
        obstacles._Arr_Cars = new[] { Car("Car_0", town), Car("Car_1", town) };
        obstacles._Tr_Barricades = New("Barricades", town).transform;
        // Four snipers; Section.GetSniperSpot places them at a random house's SniperSpot, 5 units
        // up.
        obstacles._Arr_Snipers = Enumerable.Range(0, 4).Select(i => Add<Sniper>("Sniper_" + i, town)).ToArray();
        obstacles._Aim = Add<Aim>("Aim", town);
        obstacles._Aim._Float_Speed = 0.5f;
        // The aim needs a trigger so that touching the player reaches Aim.OnTriggerEnter, which
        // calls GameOver(4).
        Trigger<BoxCollider>(obstacles._Aim.gameObject);
        obstacles._Arr_Coin = Enumerable.Range(0, 10).Select(i => Coin("Coin_" + i, town)).ToArray();
        obstacles._Ufo = Add<UFO>("UFO", town);
        obstacles._Ufo._Float_Height = 5f;
        obstacles._Ufo._Float_TakeTime = 3f;
    }

    static House House(Transform block, float x)
    {
        var house = Add<House>("House", block, x);
        house._Animator = house.gameObject.AddComponent<Animator>();
        // The ring clip fires ShowEnemy halfway through its 1 second.
        house._Animator.clips = new[] { Clip("Ring", 1f, (0.5f, "ShowEnemy")) };
        house._Tr_Door = New("Door", house.transform, 0, 0, -2).transform;
        house._Tr_Spot = New("Spot", house.transform).transform;
        house._Tr_SniperSpot = New("SniperSpot", house.transform, 0, 5, 0).transform;
        // The bell shares the door's spot at z -2. Its 2-high box, centred 1 up, spans from the
        // ground to 2; the "Bell" tag identifies it.
        var bell = Trigger<BoxCollider>(New("Bell", house.transform, 0, 0, -2));
        bell.tag = "Bell";
        bell.center = new Vector3(0, 1, 0);
        bell.size = new Vector3(1.5f, 2, 1.5f);
        return house;
    }

    static Cop Cop(string name, Transform parent, float x, float z, bool moveX)
    {
        var cop = Add<Cop>(name, parent, x, 0, z);
        cop._Tr_Graphics = New("Graphics", cop.transform).transform;
        cop._Agent = cop.gameObject.AddComponent<NavMeshAgent>();
        cop._Col = Trigger<CapsuleCollider>(cop.gameObject);
        cop._IsMove_X = moveX;
        cop._Float_TraceSpeed = 3.5f;
        cop._Float_RomingSpeed = 2f;
        cop._Float_RomingDistance = 4f;
        cop._Float_Range = 16f;
        cop._Float_MaxTraceTime = 5f;
        cop._Float_RefreshRate = 0.25f;
        return cop;
    }

    static Car Car(string name, Transform parent)
    {
        var car = Add<Car>(name, parent);
        car._Tr_Graphic = New("Graphic", car.transform).transform;
        car._Agent = car.gameObject.AddComponent<NavMeshAgent>();
        car._Col = Trigger<BoxCollider>(car.gameObject);
        car._Col.size = new Vector3(2, 1.5f, 4);
        car._Float_SpotUnit = 20f;
        car._Float_RangeUnit = 16f;
        car._Float_TraceSpeed = 6f;
        car._Float_RoamingSpeed = 5f;
        car._Float_RefreshRate = 0.25f;
        return car;
    }

    static Coin Coin(string name, Transform parent)
    {
        var coin = Add<Coin>(name, parent);
        coin._Animator = coin.gameObject.AddComponent<Animator>();
        // The Hide clip's event sits at 0.3, its full length, so Hide is called as the clip ends.
        coin._Animator.clips = new[] { Clip("Spawn", 0.5f), Clip("Hide", 0.3f, (0.3f, "Hide")) };
        Trigger<BoxCollider>(coin.gameObject).center = new Vector3(0, 0.5f, 0);
        return coin;
    }

    static ResultView Result(Transform canvas)
    {
        var result = Add<ResultView>("ResultView", canvas, active: false);
        // Six end-motion slots, but only slot 5 is built here; slots 0 to 4 are left null.
        result._Arr_EndMotion = new EndMotion[6];
        result._Arr_EndMotion[5] = EndMotionPrefab("EndMotion_5", result.transform);
        result._Go_Review = New("Review", result.transform, active: false);
        result._Text_Review = Add<Text>("Text_Review", result._Go_Review.transform);
        result._GO_Facebook = New("Facebook", result.transform, active: false);
        result._Text_Facebook = Add<Text>("Text_Facebook", result._GO_Facebook.transform);
        result._Go_GatchaFrame = New("Go_GatchaFrame", result.transform);
        result._Text_Gatcha = Add<Text>("Text_Gatcha", result._Go_GatchaFrame.transform);
        // Review, Facebook and gatcha objects are assigned before Fill, so Fill leaves them as
        // built and only adds the missing fields.
        Fill(result);
        result._Int_MinADCoin = 10;
        result._Int_MaxADCoin = 30;
        result._Int_MinGiftCoin = 20;
        result._Int_MaxGiftCoin = 50;
        result._Double_ADCoinCoolTime = 300;
        result._Double_GiftCoolTime = 21600;
        return result;
    }

    static void SelectScene()
    {
        var lang = Language();
        var purchaser = Add<Purchaser>("Purchaser");
        var canvas = New("Canvas");
        var view = Add<SelectCharacterView>("SelectCharacterView", canvas.transform);
        view._Purchaser = purchaser;
        view._LangControl = lang;
        // The view hangs under a Canvas made without a RectTransform, so Content is created with
        // one explicitly; the slots made under it then get RectTransforms, which the cast needs.
        view._Rtr_Content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
        view._Rtr_Content.SetParent(view.transform);
        view._Arr_SlotRtr = Enumerable.Range(0, 8).Select(i => (RectTransform)New("Slot_" + i, view._Rtr_Content).transform).ToArray();
        view._Float_ScaleSize = 0.5f;
        Fill(view, canvas.transform);
        // The purchaser is linked back only after the view exists, so ProcessPurchase can call
        // BuyComplete on it.
        purchaser._SelectCharacterView = view;
    }

    static void GatchaScene()
    {
        var lang = Language();
        var canvas = New("Canvas");
        var gatcha = Add<GatchaManager>("GatchaManager", canvas.transform);
        gatcha._Int_Price = 100;
        gatcha._LanguageControl = lang;
        gatcha._Animation = gatcha.gameObject.AddComponent<Animation>();
        // Events over the 3-second clip: a door sound at 0.5, particles at 1, 1.5 and 2, a trumpet
        // at 2.5, and EndGatchaAnim at the end.
        gatcha._Animation.clip = Clip("Gatcha", 3f, (0.5f, "PlayDoorSound"), (1f, "PlayParticles"), (1.5f, "PlayParticles"),
            (2f, "PlayParticles"), (2.5f, "PlayTrumpetSound"), (3f, "EndGatchaAnim"));
        // As with Content, the character rect is created explicitly because its parent Canvas has
        // no RectTransform.
        gatcha._Rtr_Character = new GameObject("Character", typeof(RectTransform)).GetComponent<RectTransform>();
        gatcha._Rtr_Character.SetParent(gatcha.transform);
        gatcha._Arr_Particle = Enumerable.Range(0, 3).Select(i => Add<ParticleSystem>("Particle_" + i, gatcha.transform)).ToArray();
        // The two named fields are left null by Fill.
        Fill(gatcha, canvas.transform, "_Go_Character", "_Animator_Character");
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Camelot;
using Camelot.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's start and the game's main scene: builds the objects that the scripts look up and the
/// placeholder prefabs (the art is missing), opens the experience manager and runs the frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// Reads "&lt;mode&gt; [experience manager] [arguments] [execution id]" and runs until Quit.
    /// </summary>
    public static int Main(string[] args)
    {
        // The modes without an experience manager take their arguments next.
        List<string> words = new List<string>(args);
        if (words.Count > 0 && new[] { "replay", "test", "testxp" }.Contains(words[0].ToLower()))
            words.Insert(1, "");
        words.AddRange(new[] { "", "", "", "0" }.Skip(words.Count));
        Log.Id = words[3];

        BuildScene();
        Host.Step();
        ActionManager.StartCommunication(words[0], words[1], words[2], words[3]);

        // Lines typed on standard input go into the in-game console.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                ConsoleExperienceManager.Console.WriteLine(line);
        }) { IsBackground = true }.Start();

        while (SceneManager.GetActiveScene().name != "Loading")
        {
            Host.Step();
            Thread.Sleep(1000 / 60);
        }
        // Ends the experience managers' threads too, which may still wait for the game.
        Environment.Exit(0);
        return 0;
    }

    /// <summary>
    /// Builds the main scene and the prefabs, as the engine would load them.
    /// </summary>
    internal static void BuildScene()
    {
        new GameObject("ActionManager").AddComponent<ActionManager>();
        new GameObject(Camelot.Entities.Place.LimboString);

        // The camera controller with its fields as the scene sets them: the main camera is active,
        // and a pan closes about a sixth of the distance a frame.
        GameObject controller = new GameObject("Camera");
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.transform.SetParent(controller.transform);
        mainCamera.AddComponent<AudioListener>();
        Camelot.Controls.Camera camera = controller.AddComponent<Camelot.Controls.Camera>();
        Set(camera, "curve", AnimationCurve.Linear(0f, 0f, .1f, 1f));
        Set(camera, "active_camera", mainCamera.AddComponent<Camera>());
        controller.AddComponent<Camelot.Controls.Input>();

        BuildUI();

        // Blank placeholders for the missing art, under an inactive holder so that no search finds them.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        foreach (string name in new[] { "Male40", "Female40", "Male70" })
            PrefabManager.Register(name, BuildCharacter(name));
        foreach (string name in new[] { "Dungeon", "Farm", "Tavern", "Library", "Ruins", "SpookyPath", "CastleFront" })
            Prefab(name, "Spawn").AddComponent<Camelot.Entities.Place>();
        foreach (string name in new[] { "Apple", "BagOfCoins", "BlueBook", "EvilBook", "GreenBook", "RedBook", "SpellBook", "Bottle",
            "Bread", "ChickenLeg", "Compass", "Cup", "GoldCup", "Hammer", "InkAndQuill", "Key", "JewelKey", "Lock", "MagnifyingGlass",
            "Potion", "OpenScroll", "Scroll", "Torch", "Sword", "Skull", "Gem", "Coin", "Chicken", "Sack" })
        {
            GameObject item = Prefab(name, "Mesh", "HandPosition", "SurfacePosition");
            item.AddComponent<BoxCollider>();
            Camelot.Entities.Item component = item.AddComponent<Camelot.Entities.Item>();
            Set(component, "mesh", item.transform.Find("Mesh"));
            component.handPosition = item.transform.Find("HandPosition");
            component.surfacePosition = item.transform.Find("SurfacePosition");
        }
        foreach (string name in Enum.GetNames(typeof(Assets.Scripts.Entities.Effects)))
            Prefab(name).AddComponent<ParticleSystem>();
        foreach (string name in Enum.GetNames(typeof(Camelot.Actions.Basic.Projectile.Projectiles)))
            Set(Prefab(name).AddComponent<AnimationCurveInstance>(), "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Prefab("Blood");

        GameObject Prefab(string name, params string[] children)
        {
            GameObject prefab = new GameObject(name);
            prefab.transform.SetParent(prefabs);
            foreach (string child in children)
                Child(child, prefab);
            PrefabManager.Register(name, prefab);
            return prefab;
        }
    }

    /// <summary>
    /// The UI canvas: UIManager with its fade screen, dialog, item list, narration, radial menu,
    /// day and night materials and lights.
    /// </summary>
    internal static void BuildUI()
    {
        // The canvas's children come first, so that UIManager finds them when it wakes.
        GameObject canvas = new GameObject("Canvas");

        // The game opens on black: FadeIn starts from black on a shown screen, FadeOut shows it.
        GameObject fadeScreen = Child("FadeScreen", canvas);
        Child("Image", fadeScreen).AddComponent<UnityEngine.UI.Image>().color = Color.black;

        // The dialog and its speaker's and hearer's slots are hidden until shown.
        Camelot.UI.DialogueScript dialog = Child("Dialog", canvas).AddComponent<Camelot.UI.DialogueScript>();
        dialog.lines = Child("Lines", dialog.gameObject).AddComponent<UnityEngine.UI.Text>();
        dialog.left = Child("Speaker", dialog.gameObject).AddComponent<UnityEngine.UI.Text>();
        dialog.right = Child("Hearer", dialog.gameObject).AddComponent<UnityEngine.UI.Text>();
        dialog.leftPortrait = new RenderTexture(256, 256, 24);
        dialog.rightPortrait = new RenderTexture(256, 256, 24);
        dialog.left.gameObject.SetActive(false);
        dialog.right.gameObject.SetActive(false);
        dialog.gameObject.SetActive(false);

        // The item list's Text is its title; its entries become its children.
        GameObject list = Child("List", canvas);
        list.AddComponent<UnityEngine.UI.Text>();
        list.AddComponent<Camelot.UI.ListScript>();
        list.SetActive(false);

        GameObject narration = Child("Narration", canvas);
        Child("Text", Child("Parchment", narration)).AddComponent<UnityEngine.UI.Text>();
        narration.SetActive(false);

        Child("RadialMenu", canvas).AddComponent<Camelot.UI.RadialMenuScript>().gameObject.SetActive(false);

        // The scene starts by day: the day skybox and light.
        Camelot.UI.UIManager ui = canvas.AddComponent<Camelot.UI.UIManager>();
        ui.dayForest = new Material(Shader.Find("Standard")) { name = "DayForest" };
        ui.nightForest = new Material(Shader.Find("Standard")) { name = "NightForest" };
        ui.nightSky = new Material(Shader.Find("Skybox/Procedural")) { name = "NightSky" };
        ui.DayLight = new GameObject("DayLight");
        ui.DayLight.AddComponent<Light>();
        ui.NightLight = new GameObject("NightLight");
        ui.NightLight.AddComponent<Light>();
        ui.NightLight.SetActive(false);
        RenderSettings.skybox = ui.dayForest;
    }

    /// <summary>
    /// A blank placeholder character prefab: Character and the components and children it needs.
    /// </summary>
    internal static GameObject BuildCharacter(string name)
    {
        // The prefab sits under its own inactive holder, so that no search finds it and nothing in
        // it wakes before it is instantiated.
        GameObject holder = new GameObject(name + " (prefab)");
        holder.SetActive(false);
        GameObject root = Child(name, holder);
        Camelot.Entities.Character character = root.AddComponent<Camelot.Entities.Character>();
        root.AddComponent<Camelot.Controls.CharacterAnimation>();
        root.AddComponent<Camelot.Controls.CharacterControls>();
        root.AddComponent<UnityEngine.AI.NavMeshAgent>();
        root.AddComponent<UnityEngine.AI.NavMeshObstacle>().enabled = false;
        // A person-sized box, so that positions see the character arrive and walkers reach it.
        BoxCollider box = root.AddComponent<BoxCollider>();
        box.size = new Vector3(.5f, 1.8f, .5f);
        box.center = new Vector3(0f, .9f, 0f);
        // The dances tell the sexes apart by this child.
        if (name.StartsWith("Female"))
            Child("Female", root);

        // The model: an Animator whose default state, Idle, stands the character up, and one short
        // state for each other trigger, which reports its end to CharacterAnimation, also as the
        // end of a two-part animation. The hands hold the items.
        GameObject model = Child("Animator", root);
        Animator animator = model.AddComponent<Animator>();
        Set(model.AddComponent<CharacterIK>(), "animator", animator);
        StandingBehaviour standing = new StandingBehaviour();
        Set(standing, "standing", true);
        animator.AddState("Idle", "Idle", .5f, standing);
        foreach (string trigger in Enum.GetNames(typeof(Camelot.Entities.Character.Animations)).Except(new[] { "None", "Idle", "Standing", "Run", "Walk" }))
        {
            SecondPartAnimationBehaviour secondPart = new SecondPartAnimationBehaviour();
            Set(secondPart, "tag", trigger);
            animator.AddState(trigger, trigger, .5f, new AnimationBehaviour(), secondPart);
        }
        character.leftHand = Child("LeftHand", model, new Vector3(-.2f, 1f, .2f)).transform;
        character.rightHand = Child("RightHand", model, new Vector3(.2f, 1f, .2f)).transform;

        // The follow camera, turned by the mouse: the first MouseLook up and down, the second left
        // and right. It is off until the camera controller chooses it.
        GameObject lookY = Child("LookY", root, new Vector3(0f, 1.6f, 0f));
        lookY.AddComponent<Camelot.Controls.MouseLook>().axis = Camelot.Controls.MouseLook.Axis.MouseY;
        GameObject lookX = Child("LookX", lookY);
        lookX.AddComponent<Camelot.Controls.MouseLook>();
        GameObject rig = Child("CameraRig", lookX, new Vector3(0f, .4f, -3f));
        character.CameraRig = rig.AddComponent<Camera>();
        rig.SetActive(false);

        // The close-up that the focus mode copies and the dialog's portraits are drawn with.
        GameObject focus = Child("FocusCamera", root, new Vector3(0f, 1.6f, 1f));
        focus.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        focus.AddComponent<Camera>();
        focus.AddComponent<Camelot.Entities.FocusCamera>();
        focus.SetActive(false);

        // Effects appear over the head.
        Set(character, "effectPosition", Child("Overhead", root, new Vector3(0f, 2.2f, 0f)).transform);

        // The parts that the appearance actions show, hide and colour: the clothed body's skin and
        // the naked body (both coloured by SetSkinColor, with a blend shape per expression), a part
        // per hair style but Bald, and a part per outfit under the names Customization looks for.
        // A new character is bald and naked, which hides the skin.
        Camelot.Entities.Customization customization = root.AddComponent<Camelot.Entities.Customization>();
        Mesh body = new Mesh();
        foreach (string expression in Enum.GetNames(typeof(Camelot.Entities.Customization.Expressions)))
            body.AddBlendShape(expression);
        foreach (string part in new[] { "Skin", "Naked" })
        {
            SkinnedMeshRenderer renderer = Child(part, root).AddComponent<SkinnedMeshRenderer>();
            renderer.sharedMesh = body;
            renderer.material = new Material(Shader.Find("Standard")) { name = "Body_Skin" };
        }
        Set(customization, "skin", root.transform.Find("Skin").gameObject);
        root.transform.Find("Skin").gameObject.SetActive(false);
        foreach (string style in Enum.GetNames(typeof(Camelot.Entities.HairStyles)).Skip(1))
        {
            GameObject hair = Child($"Hair_{style}_Hair", root);
            hair.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            hair.SetActive(false);
        }
        foreach (string outfit in new[] { "Beggar", "Casual", "Fighter_Heavy", "Fighter_Light", "Noble", "Merchant", "Priest", "Queen", "Thief", "King", "Warlock" })
            Child("Outfit_" + outfit, root).SetActive(false);
        return root;
    }

    /// <summary>
    /// A new object under the parent, at the local position.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 position = default)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = position;
        return child;
    }

    /// <summary>
    /// A private serialized field, set as the engine's deserializer would.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using CameraControl = Camelot.Controls.Camera;
using PlayerInput = Camelot.Controls.Input;

/// <summary>
/// The character jobs (performances, effects, appearance, camera, player control, tool scripts)
/// through the game as Program builds it, and the MultiAction and Parallel rules they rest on.
/// </summary>
public class PerformanceTests
{
    static readonly string[] States = Enum.GetNames(typeof(Character.Animations));

    /// <summary>
    /// Runs the command to its end; gives the end and what each watched object went through (a
    /// character's animator states, else "on"/"off"), e.g. "succeeded|Idle Attack Idle|off on off".
    /// </summary>
    static string Perform(Game game, string command, params string[] watched)
    {
        int from = game.Replies.Count;
        string[] seen = watched.Select(z => "").ToArray();
        game.Send("start " + command);
        for (int frame = 0; frame < 600; frame++)
        {
            game.Frames();
            for (int i = 0; i < watched.Length; i++)
            {
                GameObject o = Game.Find(watched[i]);
                string now = !o ? "off" : o.Character() ? State(o.GetComponentInChildren<Animator>(), States) : "on";
                if (!seen[i].EndsWith(now)) seen[i] = (seen[i] + " " + now).Trim();
            }
            string end = game.Replies.Skip(from).FirstOrDefault(z => z == "succeeded " + command || z == "failed " + command);
            if (end != null) return string.Join("|", seen.Prepend(end.Split(' ')[0]));
        }
        return null;
    }

    static string State(Animator animator, params string[] names) =>
        names.First(z => Animator.StringToHash(z) == animator.GetCurrentAnimatorStateInfo(0).fullPathHash);

    [Fact]
    public void Performances()
    {
        var game = new Game();
        game.Ok("CreateCharacter(Ann, f)", "CreateCharacter(Bob, m)");
        Transform ann = Game.Find("Ann").transform, bob = Game.Find("Bob").transform;
        bob.position = new Vector3(4f, 0f, 0f);

        // Each animation plays to its end (back to Idle) before the action succeeds.
        Assert.Equal("succeeded|on off", Perform(game, "Projectile(Ann, Bob)", "Fireball(Clone)"));
        // A one-shot leaves a run (as through a portal) running.
        ann.GetComponent<Character>().Animate(Character.Animations.Run);
        Assert.Equal("succeeded|Idle Cast Idle|off on off", Perform(game, "Cast(Ann, Bob)", "Ann", "Fireball(Clone)"));
        Assert.True(ann.GetComponentInChildren<Animator>().GetBool("Run"));
        Assert.Equal("succeeded|Idle CastSelf Idle", Perform(game, "Cast(Ann)", "Ann"));
        Assert.Equal("succeeded|Idle Attack Idle|Idle Hit Idle", Perform(game, "Attack(Ann, Bob)", "Ann", "Bob"));
        Assert.InRange(Vector3.Distance(ann.position, bob.position), 0f, .5f);
        Assert.NotNull(bob.Find("Blood(Clone)"));
        // A target that is not standing is not moved, and not waited for.
        bob.GetComponentInChildren<Animator>().SetBool("Standing", false);
        Assert.Equal("succeeded", game.Run("Attack(Ann, Bob)", 150));
        Assert.Equal("succeeded|Idle FDance Idle", Perform(game, "Dance(Ann)", "Ann"));
        Assert.Equal("succeeded|Idle FDance Idle|Idle MDance Idle", Perform(game, "DanceTogether(Ann, Bob)", "Ann", "Bob"));
        Assert.Equal("succeeded|Idle Die", Perform(game, "Die(Bob)", "Bob"));
        Assert.Equal("succeeded|Die Getup Idle", Perform(game, "Revive(Bob)", "Bob"));
    }

    [Fact]
    public void Effects()
    {
        var game = new Game();
        ParticleSystem.MainModule main = Camelot.PrefabManager.Get("diamond").GetComponent<ParticleSystem>().main;
        main.loop = false;
        game.Ok("CreateCharacter(Ann, f)");
        Transform ann = Game.Find("Ann").transform, overhead = ann.Find("Overhead");
        ann.position = new Vector3(2f, 0f, 3f);

        // A created effect starts at the anchor, is left there, and is gone after its time.
        game.Ok("CreateEffect(Ann, diamond, 1)");
        Transform fire = Game.Find("diamond").transform;
        Assert.Null(fire.parent);
        Assert.Equal(overhead.position, fire.position);
        Assert.False(fire.GetComponent<ParticleSystem>().main.loop);
        game.Frames(61);
        Assert.False(fire);

        // An enabled effect stays on the anchor and loops until it is disabled.
        game.Ok("EnableEffect(Ann, diamond)");
        Assert.True(overhead.Find("diamond").GetComponent<ParticleSystem>().main.loop);
        game.Ok("DisableEffect(Ann, diamond)");
        Assert.Null(overhead.Find("diamond"));

        Assert.Equal("failed", game.Run("CreateEffect(Ann, smoke)"));
        Assert.Equal("failed", game.Run("DisableEffect(Ann, diamond)"));
    }

    [Fact]
    public void Appearance()
    {
        var game = new Game();
        game.Ok("CreateCharacter(Ann, f)");
        Character ann = Game.Find("Ann").Character();
        bool Shown(string part) => ann.transform.Find(part).gameObject.activeSelf;
        Color Colour(string part) => ann.transform.Find(part).GetComponent<Renderer>().material.color;
        Color red = new Color(200 / 255f, 60 / 255f, 60 / 255f);

        // Hair: the style's part is shown in the profile's colour, which a new style keeps.
        game.Ok("SetHairStyle(Ann, Short)", "SetHairColor(Ann, Red)", "SetHairStyle(Ann, Mage)");
        Assert.True(!Shown("Hair_Short_Hair") && Shown("Hair_Mage_Hair"));
        Assert.Equal(red, Colour("Hair_Mage_Hair"));
        Assert.Equal(("Mage", "Red"), (ann.profile.hairStyle, ann.profile.hairColor));

        // Clothes: a priest's robe covers the body and the hair; a peasant's shows the hair again.
        game.Ok("ChangeClothing(Ann, Priest)");
        Assert.True(Shown("Outfit_Priest") && Shown("Skin") && !Shown("Hair_Mage_Hair"));
        game.Ok("ChangeClothing(Ann, Peasant)");
        Assert.True(!Shown("Outfit_Priest") && Shown("Outfit_Casual") && Shown("Hair_Mage_Hair"));
        Assert.Equal("Peasant", ann.profile.outfit);

        // Skin (clothed and naked body, the darkest tone) and the face's blend shape.
        game.Ok("SetSkinColor(Ann, 10)", "SetExpression(Ann, Happy)");
        Assert.Equal("10", ann.profile.skinColor);
        Assert.Equal((80 / 255f, 80 / 255f), (Colour("Skin").g, Colour("Naked").g));
        SkinnedMeshRenderer naked = ann.transform.Find("Naked").GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(100f, naked.GetBlendShapeWeight(naked.sharedMesh.GetBlendShapeIndex("Happy")));

        // Unknown values fail and change nothing shown.
        foreach (string command in new[] { "SetHairStyle(Ann, Mohawk)", "ChangeClothing(Ann, Tuxedo)", "ChangeClothing(Nobody, Priest)", "ChangeClothing(Limbo, Priest)", "SetExpression(Ann, Bored)", "SetHairColor(Ann, Green)" })
            Assert.Equal("failed " + command, game.Run(command) + " " + command);
        Assert.True(Shown("Outfit_Casual") && Shown("Hair_Mage_Hair") && Colour("Hair_Mage_Hair").Equals(red));
        // The failed colour is not kept: a new style still takes the last good one.
        game.Ok("SetHairStyle(Ann, Short)");
        Assert.Equal(red, Colour("Hair_Short_Hair"));
    }

    [Fact]
    public void Camera()
    {
        var game = new Game();
        // The starting camera may have no listener of its own.
        UnityEngine.Object.Destroy(CameraControl.ActiveCamera.GetComponent<AudioListener>());
        game.Ok("CreatePlace(Tavern, Tavern)", "CreateCharacter(Ann, f)", "SetPosition(Ann, Tavern)", "SetCameraFocus(Ann)");
        Character ann = Game.Find("Ann").Character();

        // Focused on Ann, in the default follow mode, the camera is her rig.
        Assert.Same(ann, CameraControl.Target);
        Assert.Equal(CameraControl.CameraMode.Follow, CameraControl.Mode);
        Assert.Same(ann.CameraRig, CameraControl.ActiveCamera);

        // Focus mode: a close-up in the pose of Ann's own focus camera.
        game.Ok("SetCameraMode(Focus)");
        Assert.True(CameraControl.ActiveCamera.gameObject.activeInHierarchy);
        Assert.False(ann.CameraRig.gameObject.activeInHierarchy);
        Assert.Equal(ann.FocusCamera.transform.position, CameraControl.ActiveCamera.transform.position);

        // Track mode: the room camera whose region holds Ann.
        GameObject region = new GameObject("Bar");
        region.transform.SetParent(new GameObject("Cameras").transform);
        region.transform.parent.SetParent(Game.Find("Tavern").transform);
        region.transform.position = ann.transform.position;
        region.AddComponent<BoxCollider>().size = new Vector3(10f, 4f, 10f);
        UnityEngine.Camera room = new GameObject("BarCamera").AddComponent<UnityEngine.Camera>();
        region.AddComponent<CameraRegion>().Camera = room;
        game.Ok("SetCameraMode(track)");
        Assert.Same(room, CameraControl.ActiveCamera);
        Assert.True(room.gameObject.activeInHierarchy);

        // Pan: a copy of the rig's view eases to the close-up and renders in its stead.
        game.Ok("SetCameraMode(follow)", "Pan()");
        Assert.Equal(CameraControl.CameraMode.Focus, CameraControl.Mode);
        Assert.InRange(Vector3.Distance(Game.Find("active").transform.position, ann.FocusCamera.transform.position), 0f, .01f);
        Assert.False(CameraControl.ActiveCamera.gameObject.activeInHierarchy);
        // A pan that ends at 0 degrees, coming from 350, ends too.
        ann.FocusCamera.transform.localRotation = Quaternion.Euler(0f, 10f, 0f);
        ann.transform.rotation = Quaternion.Euler(0f, -10f, 0f);
        game.Ok("SetCameraMode(follow)", "Pan()");

        Assert.Equal("failed", game.Run("SetCameraFocus(Nobody)"));
        Assert.Same(ann, CameraControl.Target);
    }

    [Fact]
    public void PlayerControl()
    {
        var game = new Game();
        game.Ok("CreateCharacter(Ann, f)", "SetCameraFocus(Ann)");
        Transform ann = Game.Find("Ann").transform;
        GameObject well = new GameObject("Well");
        well.transform.position = new Vector3(0f, 0f, 8f);
        well.AddComponent<Position>();
        // The walk stops 1.1 from the well: her box overlaps the well's, which does not hold her.
        well.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);

        // Keys move the player only while input is on.
        game.Ok("DisableInput()");
        UnityEngine.Input.SetAxis("Vertical", 1f);
        game.Frames(30);
        Assert.Equal(Vector3.zero, ann.position);
        game.Ok("EnableInput()");
        game.Frames(30);
        Assert.InRange(ann.position.magnitude, 1f, 4f);

        // Keys break off a walk the player was sent on.
        UnityEngine.Input.SetAxis("Vertical", 0f);
        game.Send("start WalkTo(Ann, Well)");
        game.Frames(10);
        UnityEngine.Input.SetAxis("Vertical", 1f);
        Assert.True(game.Until(z => z == "failed WalkTo(Ann, Well)", 10));
        UnityEngine.Input.SetAxis("Vertical", 0f);

        // Arriving at a position tells the experience manager.
        game.Ok("WalkTo(Ann, Well)");
        Assert.Contains("input arrived Ann position Well", game.Replies);
    }

    [Fact]
    public void ToolScripts()
    {
        var game = new Game();
        game.Ok("CreatePlace(Tavern, Tavern)", "CreateCharacter(Ann, f)", "CreateCharacter(Bob, m)", "SetExpression(Ann, Sad)");
        GameObject ann = Game.Find("Ann");
        string folder = Directory.CreateTempSubdirectory("camelot").FullName;

        // AnimationTester holds its time scale; a click plays the first state at once, the second
        // after its delay in scaled time.
        Animator first = new GameObject("First").AddComponent<Animator>(), second = new GameObject("Second").AddComponent<Animator>();
        foreach (Animator animator in new[] { first, second })
        {
            animator.AddState("Idle", "Idle", 1f);
            animator.AddState("Death", "Death", 5f);
        }
        AnimationTester tester = new GameObject("Tester").AddComponent<AnimationTester>();
        (tester.timeScale, tester.character1, tester.animationName1, tester.character2, tester.animationName2) = (.5f, first, "Death", second, "Death");
        game.Frames();
        Assert.Equal(.5f, Time.timeScale);
        UnityEngine.Input.SetMouseButton(0, true);
        game.Frames();
        Assert.Equal("Death", State(first, "Idle", "Death"));
        game.Frames(55);
        Assert.Equal("Idle", State(second, "Idle", "Death"));
        game.Frames(10);
        Assert.Equal("Death", State(second, "Idle", "Death"));
        Time.timeScale = tester.timeScale = 1f;

        // CharacterIK turns the head to what the character looks at, and back.
        CharacterIK ik = ann.GetComponentInChildren<CharacterIK>();
        FieldInfo weight = typeof(CharacterIK).GetField("lookWeight", BindingFlags.NonPublic | BindingFlags.Instance);
        game.Ok("LookAt(Ann, Bob)");
        game.Frames(70);
        Assert.Equal(.7f, (float)weight.GetValue(ik), 3);
        game.Ok("LookAt(Ann)");
        game.Frames(70);
        Assert.Equal(0f, (float)weight.GetValue(ik), 3);

        // CharacterSliders, with its rows from a sheet: a slider changed in the inspector sets the
        // blend shape between its rows on the next frame; LogBlendShapes then writes the weights.
        File.WriteAllText(Path.Combine(folder, "sliders.csv"), "Slider,Value,Shape,Blend\nGrief,0,Sad,0\nGrief,50.0,Sad,100\n");
        CharacterSliders sliders = ann.AddComponent<CharacterSliders>();
        sliders.path = Path.Combine(folder, "sliders.csv");
        // The sheet's dotted values read the same where the decimal separator is a comma.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        sliders.PopulateValues();
        CultureInfo.CurrentCulture = culture;
        sliders.values[0] = 20f;
        game.Frames();
        LogBlendShapes log = ann.AddComponent<LogBlendShapes>();
        log.path = Path.Combine(folder, "shapes.txt");
        log.LogToFilename();
        Assert.Equal("Angry,0|Disgusted,0|Scared,0|Happy,0|Sad,40|Asleep,0|Surprised,0|Neutral,0|", File.ReadAllText(log.path).Replace("\r\n", "|"));
        Directory.Delete(folder, true);

        // TimeOfDay, as the editor validates it: the night sky and its intensity, the place's night.
        Transform tavern = Game.Find("Tavern").transform;
        GameObject day = new GameObject("DayTime"), night = new GameObject("NightTime");
        day.transform.SetParent(tavern);
        night.transform.SetParent(tavern);
        TimeOfDay time = new GameObject("TimeOfDay").AddComponent<TimeOfDay>();
        (time.nightForest, time.skyboxIntensity) = (new Material(Shader.Find("Standard")), .3f);
        typeof(TimeOfDay).GetMethod("OnValidate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(time, null);
        Assert.Equal((time.nightForest, .3f, false, true), (RenderSettings.skybox, RenderSettings.ambientIntensity, day.activeSelf, night.activeSelf));

        // The outfit test screen (a scene of its own): the second dropdown lists the chosen
        // character's outfits and shows the one chosen; choosing another character shows only that
        // one, with its list.
        Host.Reset();
        var chars = new[] { "Knight", "Maid" }.Select(z => new GameObject(z).AddComponent<Animator>().gameObject.AddComponent<Test_Outfits>()).ToList();
        chars.ForEach(z => z.outfits = new[] { "Plain", "Fine" }.Select(y => new GameObject(z.name + y)).ToList());
        Test_DropDown main = new GameObject("Characters").AddComponent<Dropdown>().gameObject.AddComponent<Test_DropDown>();
        Test_DropDown2 other = new GameObject("Outfits").AddComponent<Dropdown>().gameObject.AddComponent<Test_DropDown2>();
        (main.dropdown, main.chars, main.dropdown2, other.main) = (main.GetComponent<Dropdown>(), chars, other, main.GetComponent<Dropdown>());
        other.GetComponent<Dropdown>().value = 1;
        game.Frames();
        Assert.Equal(new[] { "KnightPlain", "KnightFine" }, other.dropdown.options.Select(z => z.text));
        Assert.Equal(new[] { false, true }, chars[0].outfits.Select(z => z.activeSelf));
        main.dropdown.value = 1;
        main.ChangeChar();
        Assert.Equal(new[] { "MaidPlain", "MaidFine" }, other.dropdown.options.Select(z => z.text));
        Assert.Equal(new[] { false, true, false, true }, chars.Select(z => z.gameObject).Concat(chars[1].outfits).Select(z => z.activeSelf));
        // Validated again, with Knight hidden, it still lists both characters.
        typeof(Test_DropDown).GetMethod("OnValidate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
        Assert.Equal(new[] { "Knight", "Maid" }, main.dropdown.options.Select(z => z.text));
        Assert.Equal(new[] { false, true }, chars.Select(z => z.gameObject.activeSelf));
    }

    [Fact]
    public void MultiActionFailsOnAFailedStepAndStopsTheFinishedOnes()
    {
        var game = new Game();
        game.Ok("CreateCharacter(Ann, f)", "CreateCharacter(Bob, m)", "SetCameraFocus(Bob)");
        Game.Find("Ann").transform.position = new Vector3(8f, 0f, 0f);

        // No one to walk to: the attack fails there, and stops its finished steps, which gives the
        // player back the input they took.
        Assert.Equal("failed", game.Run("Attack(Bob, Nobody)"));
        Assert.True(PlayerInput.isEnabled);

        // Stopped while walking: the same.
        game.Send("start Attack(Bob, Ann)");
        game.Frames(10);
        Assert.False(PlayerInput.isEnabled);
        game.Send("stop Attack(Bob, Ann)");
        Assert.True(game.Until(z => z == "failed Attack(Bob, Ann)", 5));
        Assert.True(PlayerInput.isEnabled);

        // No steps for no one.
        Assert.Equal("failed", game.Run("Dance(Nobody)"));
    }

    [Fact]
    public void ParallelFailsWhenAChildFailsAndStopsTheOthers()
    {
        var game = new Game();
        game.Ok("CreatePlace(Tavern, Tavern)", "CreateCharacter(Ann, f)", "CreateCharacter(Bob, m)");
        Game.Find("Tavern").transform.position = new Vector3(8f, 0f, 0f);
        Transform bob = Game.Find("Bob").transform, well = new GameObject("Well").transform;
        well.position = new Vector3(-4f, 0f, 0f);
        game.Ok("SetPosition(Ann, Tavern)", "WalkTo(Bob, Well)", "SetCameraFocus(Bob)");

        // Ann, in the tavern, cannot find Bob outside: her walk fails, so the walks fail together
        // and Bob's is stopped, which sends him back to where he stood; the dance fails, and its
        // finished first step (a Parallel too), which took the player's input, gives it back.
        Assert.Equal("failed", game.Run("DanceTogether(Ann, Bob)"));
        game.Frames(120);
        Assert.InRange(Vector3.Distance(bob.position, well.position), 0f, .3f);
        Assert.True(PlayerInput.isEnabled);
    }
}

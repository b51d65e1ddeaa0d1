/*
 * Drives the game through text commands and then checks the scene. Each fact builds a fresh Game
 * and creates the Tavern place through it. It then adds furniture, positions and portals as child
 * objects and fills their private serialized fields by reflection before issuing commands.
 * Commands go in through Ok, which takes several at once, or through Run, which gives back the
 * outcome word. Send starts or stops a single command, while Frames and Until let the game run on
 * and the replies pile up in Replies, in the order they arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Camelot.Entities;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The world jobs (creation, placement and movement, items, furniture) through the game as Program
/// builds it, and the lock rules they rest on. The places' furniture, positions and portals are the
/// tests' own input, built as a scene would hold them.
/// </summary>
public class WorldTests
{
    /// <summary>A private serialized field, set as the engine's deserializer would.</summary>
    static void Set(object target, string field, object value)
    {
        // Walks from the runtime type up through its base types, because a DeclaredOnly lookup
        // sees only the fields declared on that exact type, so a private field inherited from a
        // base class is found only at the base level; the first match wins, and a name found at no
        // level throws MissingFieldException.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (info != null) { info.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static GameObject Child(Transform parent, string name, Vector3 local)
    {
        GameObject child = new GameObject(name);
        // Parenting comes first so that the offset set next is taken in the parent's space rather
        // than the world's.
        child.transform.SetParent(parent);
        child.transform.localPosition = local;
        return child;
    }

    /// <summary>Creates the place Tavern through the game and gives it back.</summary>
    static Transform Tavern(Game game)
    {
        // The created object is then found by the name Tavern, which both arguments share.
        game.Ok("CreatePlace(Tavern, Tavern)");
        return GameObject.Find("Tavern").transform;
    }

    /// <summary>A seat or bed whose one seat position is its default position.</summary>
    static SeatPosition Seat(Transform place, string name, Vector3 at)
    {
        GameObject seat = Child(place, name, at);
        // The seat position sits half a unit behind the seat (local z −0.5) and is both the seat's
        // only entry in positions and its defaultPosition.
        SeatPosition position = Child(seat.transform, "Default", new Vector3(0f, 0f, -.5f)).AddComponent<SeatPosition>();
        Seat component = seat.AddComponent<Seat>();
        Set(component, "positions", new List<SeatPosition> { position });
        Set(component, "defaultPosition", position.transform);
        return position;
    }

    /// <summary>A table whose top holds one item, reached from a spot on the ground in front.</summary>
    static SurfacePosition Table(Transform place, Vector3 at)
    {
        GameObject table = Child(place, "Table", at);
        // The top is one unit above the table and its single ground-level spot one unit in front
        // of it (local z −1).
        SurfacePosition top = Child(table.transform, "Top", new Vector3(0f, 1f, 0f)).AddComponent<SurfacePosition>();
        top.groundLevelPositions = new[] { Child(table.transform, "Front", new Vector3(0f, 0f, -1f)).transform };
        Set(table.AddComponent<Surface>(), "positions", new List<SurfacePosition> { top });
        return top;
    }

    /// <summary>
    /// Distance in the horizontal plane only, so arrival checks ignore height; for example (0, 5,
    /// 0) and (3, 0, 4) are 5 apart.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z));

    static Character Who(string name) => GameObject.Find(name).GetComponent<Character>();

    /// <summary>
    /// Hands are looked up by path under the character's Animator child, such as
    /// Bob/Animator/LeftHand.
    /// </summary>
    static Transform Hand(string character, string hand) => GameObject.Find(character).transform.Find("Animator").Find(hand);

    [Fact]
    public void Creation()
    {
        var game = new Game();
        Transform tavern = Tavern(game);
        // A newly created place already has a spawn point, which SetPosition relies on in
        // Movement.
        Assert.NotNull(tavern.GetComponent<Place>().Spawn);

        game.Ok("CreateCharacter(Bob, m)", "CreateCharacter(Ann, f)", "CreateItem(Skull, Skull)");
        Assert.NotNull(Who("Bob"));
        // The second argument picks the body: only the f character gets a Female child, and a new
        // character starts at age 40.
        Assert.Null(GameObject.Find("Bob").transform.Find("Female"));
        Assert.NotNull(GameObject.Find("Ann").transform.Find("Female"));
        Assert.Equal(40, Who("Ann").profile.age);
        // A new item starts in limbo.
        Assert.True(GameObject.Find("Skull").GetComponent<Item>().IsInLimbo);

        // An unknown place or item type fails the command and leaves no object with the requested
        // name.
        Assert.Equal("failed", game.Run("CreatePlace(Nowhere, Atlantis)"));
        Assert.Equal("failed", game.Run("CreateItem(Thing, Anvil)"));
        Assert.Null(GameObject.Find("Nowhere"));
        Assert.Null(GameObject.Find("Thing"));
    }

    [Fact]
    public void Movement()
    {
        var game = new Game();
        Transform tavern = Tavern(game);
        // Door is a plain Position four units along +x from the tavern; the gate's out and in
        // spots lie two units on either side of the gate.
        Transform door = Child(tavern, "Door", new Vector3(4f, 0f, 0f)).AddComponent<Position>().transform;
        GameObject gate = Child(tavern, "Gate", new Vector3(-3f, 0f, 0f));
        Transform gateOut = Child(gate.transform, "GateOut", new Vector3(-2f, 0f, 0f)).transform;
        Transform gateIn = Child(gate.transform, "GateIn", new Vector3(2f, 0f, 0f)).transform;
        Portal portal = gate.AddComponent<Portal>();
        // The portal's spots are private fields, set as a scene would hold them, so Exit and Enter
        // below have somewhere to end.
        Set(portal, "outPosition", gateOut);
        Set(portal, "inPosition", gateIn);
        game.Ok("CreateCharacter(Bob, m)");
        Transform bob = GameObject.Find("Bob").transform;

        game.Ok("SetPosition(Bob, Tavern)");
        Assert.Equal(tavern, bob.parent);
        // SetPosition with a place both reparents the character under it and moves it onto the
        // place's spawn point.
        Assert.Equal(tavern.GetComponent<Place>().Spawn.position, bob.position);

        game.Ok("WalkTo(Bob, Door)");
        // The walk only has to bring Bob within 1.2 units of the door on the ground plane, not
        // onto it.
        Assert.True(Flat(bob.position, door.position) < 1.2f);

        Vector3 spot = tavern.position + new Vector3(0f, 0f, 3f);
        game.Ok($"WalkToSpot(Bob, {spot.x}, 0, {spot.z})");
        Assert.True(Flat(bob.position, spot) < .5f);
        game.Ok($"WalkToSpot(Bob, {spot.x}, 2, {spot.z + 2})");
        // Finished walks no longer listen to the game's messages.
        Assert.Single(((Delegate)typeof(Camelot.Api.Messenger).GetField("Listen", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetInvocationList());

        game.Ok("StopMovement(Bob)");
        // Stopping turns the character from a NavMesh agent into an obstacle, so it stands in
        // others' paths instead of steering.
        Assert.True(bob.GetComponent<NavMeshObstacle>().enabled);
        Assert.False(bob.GetComponent<NavMeshAgent>().enabled);

        game.Ok("LookAt(Bob, Door)");
        // The look target is read from CharacterIK's private lookPosition and must be the Door
        // transform itself.
        Assert.Equal(door, typeof(CharacterIK).GetField("lookPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Who("Bob").IK));
        // The reverse call fails, since Door has no Character to do the looking.
        Assert.Equal("failed", game.Run("LookAt(Door, Bob)"));

        game.Ok("Exit(Bob, Gate)");
        // Exit leaves the character within 0.32 units of the portal's out spot, and Enter within
        // 0.32 of its in spot.
        Assert.True(Flat(bob.position, gateOut.position) < .32f);
        game.Ok("Enter(Bob, Gate)");
        Assert.True(Flat(bob.position, gateIn.position) < .32f);

        // An unknown target and an unknown walker both fail the command.
        Assert.Equal("failed", game.Run("WalkTo(Bob, Nowhere)"));
        Assert.Equal("failed", game.Run("WalkTo(Nobody, Door)"));
    }

    [Fact]
    public void Items()
    {
        var game = new Game();
        Transform tavern = Tavern(game);
        // The table stands four units along +z, so its top is at (0, 1, 4) in the tavern's space.
        SurfacePosition top = Table(tavern, new Vector3(0f, 0f, 4f));
        // Ann starts at Corner, three units along +x, apart from Bob at the spawn point.
        Child(tavern, "Corner", new Vector3(3f, 0f, 0f)).AddComponent<Position>();
        game.Ok("CreateCharacter(Bob, m)", "CreateCharacter(Ann, f)", "CreateItem(Skull, Skull)", "CreateItem(Sword, Sword)",
            "SetPosition(Bob, Tavern)", "SetPosition(Ann, Corner)");
        Transform skull = GameObject.Find("Skull").transform;
        Item item = skull.GetComponent<Item>();

        game.Ok("Pickup(Bob, Skull)");
        // Picking up parents the item under the left hand.
        Assert.Equal(Hand("Bob", "LeftHand"), skull.parent);
        game.Ok("PutDown(Bob, Skull)");
        // PutDown and a Put without a target both return the item to limbo, while Put with a
        // target parents it under that surface's top position.
        Assert.True(item.IsInLimbo);
        game.Ok("Pickup(Bob, Skull)", "Put(Bob, Skull)");
        Assert.True(item.IsInLimbo);
        game.Ok("Pickup(Bob, Skull)", "Put(Bob, Skull, Table)");
        Assert.Equal(top.transform, skull.parent);
        // Counting the replies first means only those that arrive during Take are searched for
        // errors.
        int from = game.Replies.Count;
        game.Ok("Take(Bob, Skull)");
        Assert.DoesNotContain(game.Replies.Skip(from), z => z.StartsWith("Error"));
        Assert.Equal(Hand("Bob", "LeftHand"), skull.parent);
        // Give moves the item straight from one character's left hand to the other's.
        game.Ok("Give(Bob, Skull, Ann)");
        Assert.Equal(Hand("Ann", "LeftHand"), skull.parent);
        // Pocketing puts the item in limbo, and Unpocket brings it back to the same hand.
        game.Ok("Pocket(Ann, Skull)");
        Assert.True(item.IsInLimbo);
        game.Ok("Unpocket(Ann, Skull)");
        Assert.Equal(Hand("Ann", "LeftHand"), skull.parent);

        Transform sword = GameObject.Find("Sword").transform;
        // The sword goes from limbo into the right hand rather than the left, and sheathing
        // returns it to limbo.
        game.Ok("Draw(Ann, Sword)");
        Assert.Equal(Hand("Ann", "RightHand"), sword.parent);
        game.Ok("Sheathe(Ann, Sword)");
        Assert.True(sword.GetComponent<Item>().IsInLimbo);
        game.Ok("Drink(Ann)");
    }

    [Fact]
    public void Furniture()
    {
        var game = new Game();
        Transform tavern = Tavern(game);
        // The chair and bed are built the same way; only the command used on them differs below.
        SeatPosition chair = Seat(tavern, "Chair", new Vector3(3f, 0f, 0f));
        SeatPosition bed = Seat(tavern, "Bed", new Vector3(-3f, 0f, 0f));
        GameObject cupboard = Child(tavern, "Cupboard", new Vector3(0f, 0f, 4f));
        GameObject main = Child(cupboard.transform, "Main", Vector3.zero);
        GameObject alternate = Child(cupboard.transform, "Alternate", Vector3.zero);
        // Only Main is active at first; hiding swaps it for Alternate, and showing swaps them
        // back.
        alternate.SetActive(false);
        Animation animation = cupboard.AddComponent<Animation>();
        // A half-second clip named Open, which the furniture plays forwards to open and, as
        // checked below, backwards to close.
        animation.clip = new AnimationClip { name = "Open", length = .5f };
        Furniture furniture = cupboard.AddComponent<Furniture>();
        Set(furniture, "openAnimation", animation);
        Set(furniture, "objectToHide", main);
        Set(furniture, "replacement", alternate);
        Set(furniture, "defaultPosition", Child(cupboard.transform, "Default", new Vector3(0f, 0f, -1f)).transform);
        // Bob closes it with an animation first, then with none.
        furniture.agentCloseAnimation = Character.Animations.Put;
        game.Ok("CreateCharacter(Bob, m)", "CreateCharacter(Ann, f)", "SetPosition(Bob, Tavern)", "SetPosition(Ann, Tavern)");

        game.Ok("Sit(Bob, Chair)");
        // A sitting character holds its seat position, and no one else can occupy it until that
        // character walks away.
        Assert.Same(chair, Who("Bob").occupiedPosition);
        Assert.False(chair.CanOccupy(Who("Ann")));
        game.Ok("WalkTo(Bob, Cupboard)");
        Assert.True(chair.CanOccupy(Who("Ann")));
        // Ann takes the freed chair and then the bed, so occupiedPosition follows her latest seat.
        game.Ok("Sit(Ann, Chair)", "Sleep(Ann, Bed)");
        Assert.Same(bed, Who("Ann").occupiedPosition);
        game.Ok("Kneel(Bob)");

        game.Ok("OpenFurniture(Bob, Cupboard)");
        Assert.True(furniture.open);
        // Closing plays the clip backwards, from its end.
        game.Send("start CloseFurniture(Bob, Cupboard)");
        // Runs frames until the clip's speed is no longer positive, at most 600 of them, so the
        // time checked next is read once the backward play has begun.
        for (int i = 0; i < 600 && animation["Open"].speed > 0; i++) game.Frames();
        Assert.Equal(.5f, animation["Open"].time);
        Assert.True(game.Until(z => z == "succeeded CloseFurniture(Bob, Cupboard)"));
        Assert.False(furniture.open);
        furniture.agentCloseAnimation = default;
        game.Ok("OpenFurniture(Bob, Cupboard)", "CloseFurniture(Bob, Cupboard)");
        Assert.False(furniture.open);
        game.Ok("HideFurniture(Cupboard)");
        Assert.False(main.activeSelf);
        Assert.True(alternate.activeSelf);
        game.Ok("ShowFurniture(Cupboard)");
        Assert.True(main.activeSelf);
        Assert.False(alternate.activeSelf);

        NavMeshObstacle obstacle = GameObject.Find("Bob").GetComponent<NavMeshObstacle>();
        game.Ok("EnableObstacle(Bob)");
        Assert.True(obstacle.enabled);
        game.Ok("DisableObstacle(Bob)");
        Assert.False(obstacle.enabled);
    }

    [Fact]
    public void Locks()
    {
        var game = new Game();
        Transform tavern = Tavern(game);
        Child(tavern, "Door", new Vector3(6f, 0f, 0f)).AddComponent<Position>();
        game.Ok("CreateCharacter(Bob, m)", "CreateCharacter(Ann, f)", "CreateItem(Skull, Skull)", "SetPosition(Bob, Tavern)", "SetPosition(Ann, Tavern)");

        // Using: another root's action on Bob waits for Bob to be free.
        game.Send("start Kneel(Bob)");
        // Two frames let Kneel take Bob before Drink is sent, so Drink has to wait rather than
        // start first.
        game.Frames(2);
        game.Send("start Drink(Bob)");
        Assert.True(game.Until(z => z == "succeeded Drink(Bob)", 300));
        // Replies keep their arrival order, so comparing indexes shows that Kneel finished before
        // Drink.
        Assert.True(game.Replies.IndexOf("succeeded Kneel(Bob)") < game.Replies.IndexOf("succeeded Drink(Bob)"));

        // UsingLocal: the hand-over waits for Ann; the skull stays in limbo until she is free.
        game.Send("start Kneel(Ann)");
        game.Frames(2);
        game.Send("start Give(Bob, Skull, Ann)");
        Assert.True(game.Until(z => z == "succeeded Kneel(Ann)", 300));
        // Right after Ann's kneel ends, the skull is still in limbo, and it reaches her hand only
        // when Give succeeds.
        Assert.True(GameObject.Find("Skull").GetComponent<Item>().IsInLimbo);
        Assert.True(game.Until(z => z == "succeeded Give(Bob, Skull, Ann)", 600));
        Assert.Equal(Hand("Ann", "LeftHand"), GameObject.Find("Skull").transform.parent);

        // WalkTo: a walker held by another root fails, at the start and while walking.
        game.Send("start Kneel(Bob)");
        game.Frames(2);
        // The walk is refused outright while Kneel holds Bob; it does not wait.
        Assert.Equal("failed", game.Run("WalkTo(Bob, Door)"));
        Assert.True(game.Until(z => z == "succeeded Kneel(Bob)", 300));
        game.Send("start WalkTo(Bob, Door)");
        // After five frames the walk is under way, and a new Kneel that takes Bob must make it
        // fail within the wait of 30.
        game.Frames(5);
        game.Send("start Kneel(Bob)");
        Assert.True(game.Until(z => z == "failed WalkTo(Bob, Door)", 30));
        Assert.True(game.Until(z => z == "succeeded Kneel(Bob)", 300));

        // A stopped action fails and frees its character for another root.
        game.Send("start Kneel(Bob)");
        game.Frames(5);
        // stop ends the running action named in it, which then reports failed.
        game.Send("stop Kneel(Bob)");
        Assert.True(game.Until(z => z == "failed Kneel(Bob)", 10));
        // Dance getting Bob shows that the stopped Kneel released him.
        Assert.Equal("succeeded", game.Run("Dance(Bob)", 600));

        // A missing object fails the lock at once, and frees what it had locked already.
        Assert.Equal("failed", game.Run("Pickup(Bob, Ghost)", 10));
        Assert.Equal("succeeded", game.Run("Kneel(Bob)", 120));
    }

    [Fact]
    public void Using()
    {
        var game = new Game();
        Transform tavern = Tavern(game);
        SeatPosition chair = Seat(tavern, "Chair", new Vector3(3f, 0f, 0f));
        game.Ok("CreateCharacter(Bob, m)", "CreateCharacter(Ann, f)", "SetPosition(Bob, Tavern)", "SetPosition(Ann, Tavern)", "Sit(Bob, Chair)");

        // A failed step fails the action and frees its objects for the next root.
        Assert.Equal("failed", game.Run("Sit(Ann, Chair)"));
        Assert.Same(chair, Who("Bob").occupiedPosition);
        Assert.Equal("succeeded", game.Run("Kneel(Ann)", 120));
    }
}

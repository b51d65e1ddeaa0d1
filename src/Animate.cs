/*
 * Subaction that plays an animation on a character found by name. OnStart fails if Place.Find
 * returns nothing or the object has no Character. With the default exit event, it starts the
 * animation and succeeds at once. For any other exit event, it passes a callback and succeeds only
 * when the character reports that exact event while this subaction is still running. OnStop stops
 * whatever animation the character is playing.
 */
using Camelot.Actions;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

public class Animate : Subaction
{
    public override string Name { get { return "Animate"; } }
    public override int ArgumentCount { get { return 2; } }

    private Character character;
    private string characterName;

    private Character.Animations animation;
    private CharacterAnimation.AnimationExitEvent exitEvent;

    public Animate(string character, Character.Animations animation = Character.Animations.Idle, CharacterAnimation.AnimationExitEvent exitEvent = CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished) : base(new[] { character, animation.ToString() })
    {
        this.characterName = character;
        this.animation = animation;
        this.exitEvent = exitEvent;
    }

    protected override void OnStart()
    {
        var go = Place.Find(characterName);
        // The assignment inside the test stores the character for OnStop.
        if(!go || !(character = go.Character()))
        {
            Fail();
            return;
        }

        switch (exitEvent)
        {
            case CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished:
                character.Animate(animation);
                Succeed();
                break;
            default:
                character.Animate(animation, (e) => Event(e));
                break;
        }
    }

    void Event(CharacterAnimation.AnimationExitEvent exit)
    {
        if (exit == exitEvent && Status == Status.Running)
            Succeed();
    }
    protected override void OnStop()
    {
        character.animation.StopPlayingAnimation();

    }

}

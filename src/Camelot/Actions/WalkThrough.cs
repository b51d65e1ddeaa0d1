using Camelot.Entities;
using System.Linq;
using UnityEngine;

using Camelot.Extensions;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> that walk the given character from a point to another.
  /// </summary>
  public class WalkThrough : Subaction
  {
    /// <summary>
    /// Represents the characters who undergoes the walk.
    /// </summary>
    private Character character;

    /// <summary>
    /// Represents the speed of the character.
    /// </summary>
    private float speed = 2f;

    /// <summary>
    /// Represents the destination <see cref="GameObject"/>.
    /// </summary>
    private Transform destination;

    /// <summary>
    /// Represents the fraction of the path will do to reach the destination.
    /// </summary>
    private float fraction;

    /// <summary>
    /// Represents the start position.
    /// </summary>
    private Vector3 start;

    /// <summary>
    /// Represents the destination finally reached.
    /// </summary>
    private Vector3 dest;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "WalkThrough";
      }
    }

    /// <inheritdoc cref="Action.ArgumentCount"/>
    public override int ArgumentCount
    {
      get
      {
        return 2;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WalkThrough"/> class.
    /// </summary>
    /// <param name="arguments"> The character and the destination. </param>
    public WalkThrough(params string[] arguments) : base(arguments)
    {
    }

    /// <inheritdoc cref="Subaction.OnStart"/>
    protected override void OnStart()
    {
      character = GameObject.Find(Arguments[0])?.Character();
      destination = GameObject.Find(Arguments[1])?.transform;

      // Both the character and the destination must be found by exact GameObject name, otherwise
      // the action fails.
      if (character && destination)
      {
        // The return position is cleared before the walk starts.
        character.controls.returnPosition = null;
        dest = destination.transform.position;
        start = character.transform.position;
        character.Animate(Character.Animations.Run, oneTime: true);

        character.transform.LookAt(dest);
        // Colliders are turned off during the walk so the straight-line move is not blocked.
        // OnSucceed and OnStop turn them back on.
        character.GetComponents<Collider>().ToList().ForEach(z => z.enabled = false);
        // The controls' speed replaces the default of 2 units per second.
        speed = character.controls.GetSpeed();
      }
      else
      {
        Fail();
      }
    }

    /// <inheritdoc cref="Action.OnUpdate"/>
    protected override void OnUpdate()
    {
      // At 2 units per second and 0.02 s per frame, each step is 0.04 units.
      float step = Time.deltaTime * speed;

      // Move character.
      character.transform.position = Vector3.MoveTowards(character.transform.position, dest, step);

      // The squared distance is compared with 0.1, which means finishing within about 0.32 units.
      float distance = Vector3.SqrMagnitude(dest - character.transform.position);

      if (distance < 0.1f)
        Succeed();
    }

    /// <inheritdoc cref="Action.OnSucceed"/>
    protected override void OnSucceed()
    {
      character.GetComponents<Collider>().ToList().ForEach(z => z.enabled = true);
      this.character.animation.StopPlayingAnimation();
    }

    /// <inheritdoc cref="Subaction.OnStop"/>
    protected override void OnStop()
    {
      character.GetComponents<Collider>().ToList().ForEach(z => z.enabled = true);
      this.character.animation.StopPlayingAnimation();
    }
  }
}

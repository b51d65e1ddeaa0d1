using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> that changes an <see cref="GameObject"/> position.
  /// </summary>
  public class Positioning : Subaction
  {
    /// <summary>
    /// Represents the position object.
    /// </summary>
    private PositionObject positioning;

    /// <summary>
    /// Represents the left or right hand to pass
    /// </summary>
    private string hand = "left";

    /// <summary>
    /// Represents the name of the target <see cref="GameObject"/>.
    /// </summary>
    private string name;

    /// <summary>
    /// Represents the position of the target.
    /// </summary>
    private string position;

    /// <summary>
    /// Represents the target <see cref="GameObject"/>.
    /// </summary>
    private GameObject target;

    /// <summary>
    /// Represents the original place.
    /// </summary>
    private GameObject originalPlace;

    /// <summary>
    /// Represents the original position.
    /// </summary>
    private Vector3 originalPosition;

    /// <summary>
    /// Gets the name of the <see cref="Action"/>.
    /// </summary>
    public override string Name
    {
      get
      {
        return "Positioning";
      }
    }

    /// <inheritdoc cref="Action.ArgumentCount"/>
    public override int ArgumentCount
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Positioning"/> class.
    /// </summary>
    /// <param name="arguments"> The name of the target <see cref="GameObject"/>. </param>
    public Positioning(params string[] arguments) : base(arguments)
    {
      // The first argument is required; the second is the destination name and the third is the
      // hand, which defaults to "left".
      name = arguments[0];

      if (arguments.Length > 1)
      {
        position = arguments[1];
      }

      if (arguments.Length > 2)
      {
        hand = arguments[2];
      }
    }

    /// <inheritdoc cref="Subaction.OnStart"/>
    protected override void OnStart()
    {
      target = Place.Find(name);

      // The target must exist and carry an entity, because SetOrigin reads its current place.
      if (!target || !target.Entity())
      {
        Fail();

        return;
      }

      // The origin is recorded before anything moves, so OnStop can put the target back where it
      // was.
      SetOrigin();

      GameObject destination = SetDestination();

      positioning = new PositionObject(target, destination, hand);

      if (!positioning.Handle())
      {
        Fail();

        return;
      }

      Succeed();
    }

    /// <summary>
    /// Sets the destination.
    /// </summary>
    private GameObject SetDestination()
    {
      GameObject destination = null;

      if (position != null)
      {
        // When no destination name is given, the destination stays null and is passed to
        // PositionObject as null.
        destination = Place.Find(position);
      }

      return destination;
    }

    /// <summary>
    /// Sets the origin state.
    /// </summary>
    private void SetOrigin()
    {
      // An item in limbo counts as being in Place.Limbo, even though it has no current place.
      if (target.GetComponent<Item>() && target.GetComponent<Item>().IsInLimbo)
      {
        originalPlace = Place.Limbo;
      }
      else if (target.Entity().CurrentPlace != null)
      {
        originalPlace = target.Entity().CurrentPlace.gameObject;
      }

      originalPosition = target.transform.localPosition;
    }

    /// <inheritdoc/>
    protected override void OnStop()
    {
      // The target is re-parented only when an origin place was found. The local position is
      // restored either way.
      if (originalPlace)
      {
        target.transform.SetParent(originalPlace.transform);
      }

      target.transform.localPosition = originalPosition;

      base.OnStop();
    }

    /// <inheritdoc cref="Subaction.OnSucceed"/>
    protected override void OnSucceed()
    {
      base.OnSucceed();
    }
  }
}

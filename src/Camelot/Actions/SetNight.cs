using Camelot.Entities;
using Camelot.UI;
using System;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that set the game in night mode.
  /// </summary>
  [Serializable]
  public class SetNight : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "SetNight";
      }
    }

    /// <inheritdoc cref="Action.ArgumentCount"/>
    public override int ArgumentCount
    {
      get
      {
        return 0;
      }
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      UIManager uIManager = UIManager.uiManager;

      RenderSettings.skybox = uIManager.nightSky;

      MeshRenderer[] array = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();

      foreach (MeshRenderer r in array)
      {
        // Only renderers using the day forest material are switched to night.
        if (r.sharedMaterial == uIManager.dayForest)
        {
          r.material = uIManager.nightForest;
        }
      }

      uIManager.DayLight.SetActive(false);
      uIManager.NightLight.SetActive(true);

      Place[] places = UnityEngine.Object.FindObjectsOfType<Place>();

      foreach (Place place in places)
      {
        // In each place, DayTime is hidden and NightTime is shown.
        Transform one = place.transform.Find("DayTime");
        Transform two = place.transform.Find("NightTime");

        if (one)
          one.gameObject.SetActive(false);

        if (two)
          two.gameObject.SetActive(true);
      }

      Succeed();
    }
  }
}

/*
 * Switches the scene to night in a single step and then succeeds. It sets the night sky as the
 * skybox, gives renderers that show the day forest the night forest material, turns the day light
 * off and the night light on, and, for each place, hides its DayTime child and shows its NightTime
 * child.
 */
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
      UIManager uiManager = UIManager.uiManager;

      RenderSettings.skybox = uiManager.nightSky;

      // FindObjectsOfType returns only active objects, so renderers on inactive objects keep their
      // material.
      MeshRenderer[] renderers = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();

      foreach (MeshRenderer r in renderers)
      {
        // Only renderers that show the day forest material change; renderers with any other
        // material keep their look.
        if (r.sharedMaterial == uiManager.dayForest)
        {
          r.material = uiManager.nightForest;
        }
      }

      uiManager.DayLight.SetActive(false);
      uiManager.NightLight.SetActive(true);

      // Places on inactive objects are skipped as well.
      Place[] places = UnityEngine.Object.FindObjectsOfType<Place>();

      foreach (Place place in places)
      {
        // Find looks only at direct children, by name; a place that lacks one of the children has
        // only the other one toggled.
        Transform dayTime = place.transform.Find("DayTime");
        Transform nightTime = place.transform.Find("NightTime");

        if (dayTime)
          dayTime.gameObject.SetActive(false);

        if (nightTime)
          nightTime.gameObject.SetActive(true);
      }

      Succeed();
    }
  }
}

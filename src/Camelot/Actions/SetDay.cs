/*
 * Switches the scene to day in a single step and then succeeds. It sets the skybox, gives
 * renderers that show the night forest the day forest material, turns the day light on and the
 * night light off, and, for each place, shows its DayTime child and hides its NightTime child.
 */
using Camelot.Entities;
using Camelot.UI;
using System;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that set the game in day mode.
  /// </summary>
  [Serializable]
  public class SetDay : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "SetDay";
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

      RenderSettings.skybox = uiManager.dayForest;

      // FindObjectsOfType returns only active objects, so renderers on inactive objects keep their
      // material.
      MeshRenderer[] renderers = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();

      foreach (MeshRenderer r in renderers)
      {
        // Only renderers that show the night forest material change; renderers with any other
        // material are left alone.
        if (r.sharedMaterial == uiManager.nightForest)
        {
          r.material = uiManager.dayForest;
        }
      }

      uiManager.DayLight.SetActive(true);
      uiManager.NightLight.SetActive(false);

      // Places on inactive objects are skipped here as well.
      Place[] places = UnityEngine.Object.FindObjectsOfType<Place>();

      foreach (Place place in places)
      {
        // Find looks only at direct children, by name; a place that lacks one of the children has
        // only the other one toggled.
        Transform dayTime = place.transform.Find("DayTime");
        Transform nightTime = place.transform.Find("NightTime");

        if (dayTime)
          dayTime.gameObject.SetActive(true);

        if (nightTime)
          nightTime.gameObject.SetActive(false);
      }

      Succeed();
    }
  }
}

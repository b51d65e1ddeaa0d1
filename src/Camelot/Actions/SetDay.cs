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
      UIManager uIManager = UIManager.uiManager;

      RenderSettings.skybox = uIManager.dayForest;

      MeshRenderer[] array = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();

      foreach (MeshRenderer r in array)
      {
        // Only renderers using the night forest material are switched, and setting material gives
        // each renderer its own copy.
        if (r.sharedMaterial == uIManager.nightForest)
        {
          r.material = uIManager.dayForest;
        }
      }

      uIManager.DayLight.SetActive(true);
      uIManager.NightLight.SetActive(false);

      Place[] places = UnityEngine.Object.FindObjectsOfType<Place>();

      foreach (Place place in places)
      {
        // In each place, the DayTime child is shown and the NightTime child is hidden; places
        // missing either child are skipped.
        Transform one = place.transform.Find("DayTime");
        Transform two = place.transform.Find("NightTime");

        if (one)
          one.gameObject.SetActive(true);

        if (two)
          two.gameObject.SetActive(false);
      }

      Succeed();
    }
  }
}

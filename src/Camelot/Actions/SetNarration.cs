using System;
using Camelot.UI;
using UnityEngine.UI;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that set narration's text.
  /// </summary>
  [Serializable]
  public class SetNarration : Action
  {
    /// <summary>
    /// The narration's text.
    /// </summary>
    private string text;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "SetNarration";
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
    /// Initializes a new instance of the <see cref="SetNarration"/> class.
    /// </summary>
    /// <param name="arguments"> The narration text. </param>
    public SetNarration(string[] arguments) : base(arguments)
    {
      text = arguments[0];
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      // The narration must contain a "Parchment" child with a "Text" child holding a Text
      // component.
      UIManager.narration.transform.Find("Parchment").Find("Text").GetComponent<Text>().text = text;

      Succeed();
    }
  }
}

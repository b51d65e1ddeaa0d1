using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test screen: a character's outfits, of which one is shown at a time.
/// </summary>
public class Test_Outfits : MonoBehaviour
{
    public List<GameObject> outfits;

    /// <summary>
    /// Shows the outfit at the index and hides the others.
    /// </summary>
    public void Reset(int index)
    {
        for (int i = 0; i < outfits.Count; i++)
        {
            outfits[i].SetActive(i == index);
        }
    }
}

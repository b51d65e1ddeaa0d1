/*
 * Test UI that, during editor validation, lists the Test_Outfits of every Animator in a dropdown,
 * inactive ones included. ChangeChar activates only the selected character and makes the second
 * dropdown refill its outfit list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class Test_DropDown : MonoBehaviour
{
    public Test_DropDown2 dropdown2;
    public Dropdown dropdown;
    public List<Test_Outfits> chars;

    void OnValidate()
    {
        dropdown = GetComponent<Dropdown>();

        dropdown.options.Clear();

        chars = FindObjectsOfType<Animator>(true).Select(z => z.GetComponent<Test_Outfits>()).ToList();

        dropdown.options.AddRange(chars.Select(z => new Dropdown.OptionData(z.name)).ToList());

        ChangeChar();
    }

    public void ChangeChar()
    {
        for (int i = 0; i < chars.Count; i++)
        {
            chars[i].gameObject.SetActive(dropdown.value == i);
        }

        dropdown2.Refill();
    }
}

/*
 * Second dropdown that lists the outfits of the character selected in the main dropdown, using
 * that component's character list. Refill reruns Start. ChangeChar passes the chosen outfit index
 * to that character's Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class Test_DropDown2 : MonoBehaviour
{
    public Dropdown main;
    public Dropdown dropdown;
    public List<Test_Outfits> chars;

    void Start()
    {
        dropdown = GetComponent<Dropdown>();

        dropdown.options.Clear();

        chars = main.GetComponent<Test_DropDown>().chars;

        dropdown.options.AddRange(chars[main.value].outfits.Select(z => new Dropdown.OptionData(z.name)).ToList());

        ChangeChar();
    }

    internal void Refill()
    {
        Start();
    }

    public void ChangeChar()
    {
        chars[main.value].Reset(dropdown.value);
    }
}

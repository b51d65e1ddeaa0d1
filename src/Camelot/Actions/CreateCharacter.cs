/*
 * Spawns a character from a prefab chosen by sex and age and fills its profile with defaults. The
 * constructor reads an optional age and an optional m/f flag, in either order. OnStart
 * instantiates the prefab with a name such as "Female30" or "Male40" and renames the copy. It then
 * sets black hair, the Bald style and the Naked outfit, which the clothing and hair actions later
 * read.
 */
using System;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class CreateCharacter : Action
    {
        public string name;

        public bool female;

        public int age;

        public override string Name => "CreateCharacter";

        public override int ArgumentCount => 1;

        public CreateCharacter(params string[] arguments) : base(arguments)
        {
            name = arguments[0];
            // The default age is 40. int.TryParse sets age to 0 when it fails, which is why the
            // failed parses below restore 40.
            age = 40;
            if (arguments.Length > 2)
            {
                // With three or more arguments, ("Bob", "30", "f") gives a female aged 30, and
                // ("Bob", "f", "30") reaches the same result through the else branch. A letter
                // other than m or f leaves female false.
                if (int.TryParse(arguments[1], out age))
                {
                    if (arguments[2].ToLower().Equals("m"))
                    {
                        female = false;
                        return;
                    }
                    if (arguments[2].ToLower().Equals("f"))
                    {
                        female = true;
                        return;
                    }
                }
                else
                {
                    if (arguments[1].ToLower().Equals("m"))
                    {
                        female = false;
                    }
                    else if (arguments[1].ToLower().Equals("f"))
                    {
                        female = true;
                    }
                    if (!int.TryParse(arguments[2], out age))
                    {
                        age = 40;
                        return;
                    }
                }
            }
            else if (arguments.Length > 1)
            {
                // With two arguments the second is either the sex flag or the age: ("Bob", "m")
                // keeps age 40, and ("Bob", "25") gives a male aged 25.
                if (arguments[1].ToLower().Equals("m"))
                {
                    female = false;
                    return;
                }
                if (arguments[1].ToLower().Equals("f"))
                {
                    female = true;
                    return;
                }
                if (!int.TryParse(arguments[1], out age))
                {
                    age = 40;
                }
            }
        }

        protected override void OnStart()
        {
            // PrefabManager.Get must know the combined name; the defaults give "Male40".
            GameObject gameObject = UnityEngine.Object.Instantiate(PrefabManager.Get(string.Format("{0}{1}", (female ? "Female" : "Male"), age.ToString())));
            gameObject.name = name;
            Camelot.Entities.Character character = gameObject.Character();
            character.profile.age = age;
            character.profile.hairColor = "Black";
            character.profile.hairStyle = "Bald";
            character.profile.outfit = Camelot.Entities.Outfits.Naked.ToString();
            Succeed();
        }
    }
}

/*
 * Subaction that spawns a particle prefab, looked up by name in PrefabManager, as a child of the
 * place object named by the second argument. It fails if that argument is missing, if the target
 * cannot be found or if the prefab is unknown. It succeeds right after instantiating the prefab.
 */
using UnityEngine;
using Camelot.Actions;
using Camelot.Entities;
using Camelot;

public class Particle : Subaction
{
    string particleName;
    GameObject target;

    public override string Name
    {
        get
        {
            return "Particle";
        }
    }

    public override int ArgumentCount
    {
        get
        {
            return 1;
        }
    }

    public Particle(params string[] arguments) : base(arguments)
    {
    }

    protected override void OnStart()
    {
        particleName = Arguments[0];
        if (Arguments.Length > 1)
            target = Place.Find(Arguments[1]);

        if (target == null || !target)
        {
            Fail();
            return;
        }

        var prefab = PrefabManager.Get(particleName);
        if (prefab == null) { Fail(); return; }

        MonoBehaviour.Instantiate(prefab, target.transform);

        Succeed();

    }
}

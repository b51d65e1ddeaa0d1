/*
 * Turns a character's gaze toward a target through its IK component and succeeds at once. The
 * first argument names the character and the optional second names a target, searched relative to
 * the character's current place. Failing or stopping clears the look target.
 */
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class LookAt : Action
    {
        private Character ch;
        
        public override string Name { get { return "LookAt"; } }
        public override int ArgumentCount { get { return 1; } }

        public LookAt(params string[] args) : base(args)
        {

        }

        protected override void OnStart()
        {
            GameObject source = Place.Find(Arguments[0]);
            if (source && source.Character())
            {
                GameObject target = null;
                // With one argument the target stays null, and a null target is the same call that
                // clears looking.
                if (Arguments.Length > 1)
                    target = Place.Find(Arguments[1], source.CurrentPlace());
                ch = source.Character();
                ch.IK.LookAt(Target(target));
                Succeed();
            }
            else
                Fail();
        }

        /// <summary>
        /// An entity is looked at through its LookPosition, any other object through its own
        /// transform, and null stays null.
        /// </summary>
        Transform Target(GameObject target)
        {
            Entity entity = null;
            if (target)
            {
                if (entity = target.Entity())
                    return entity.LookPosition;
            }
            return target?.transform;
        }

        protected override void OnFail()
        {
            if(ch)
                ch.IK.LookAt(null);
        }

        protected override void OnStop()
        {
            if(ch)
                ch.IK.LookAt(null);
        }
    }
}

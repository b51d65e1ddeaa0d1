using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;
using System;
using UnityEngine;

namespace Camelot.Actions.Subactions
{
    /// <summary>
     /// Animates a character and starts an action when the animation signals it.
    /// </summary>
    public class AnimateWithEvent : Subaction
    {
        /// <summary>
        /// Gets the name of this action, i.e, the first token.
        /// </summary>
        public override string Name { get { return "AnimateWithEvent"; } }
        
        private Action action;
        private Character.Animations animation;
        private string characterName;
        /// <summary>
        /// Gets the amount of arguments this action has.
        /// </summary>
        public override int ArgumentCount { get { return 3; } }
        private bool animationCompleted = false;

        /// <summary>
        /// Defines a new instance of <see cref="AnimateWithEvent"/>.
        /// </summary>
        /// <param name="characterName">The character to animate.</param>
        /// <param name="animation">The animation to use.</param>
        /// <param name="action">The action to start when the animation signals it.</param>
        public AnimateWithEvent(string characterName, Character.Animations animation, Action action) : base(characterName, animation.ToString(), action.ToString())
        {
            this.characterName = characterName;
            this.action = action;
            this.animation = animation;
        }

        /// <summary>
        /// Invoked when our same-name-sake <see cref="Actions.Action"/>
        /// starts.
        /// </summary>
        protected override void OnStart()
        {
            // A missing GameObject gives null through ?. and leads to Fail.
            var character = GameObject.Find(characterName)?.Character();

            if (!character)
            {
                Fail();
                return;
            }

            character.Animate(animation, HandleEvents, true);
        }

        /// <summary>
        /// The wrapped action starts on the first exit event. Success needs both the two-part
        /// finish and the action's success, in either order.
        /// </summary>
        private void HandleEvents(CharacterAnimation.AnimationExitEvent animationEvent)
        {
            if(animationEvent == CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
            {
                action.Start();
            }
            else if(animationEvent == CharacterAnimation.AnimationExitEvent.OnTwoPartAnimationFinished)
            {
                animationCompleted = true;
            }
        }

        /// <summary>
        /// Invoked repeatedly while our sake <see cref="Actions.Action"/> 
        /// is running.
        /// </summary>
        protected override void OnUpdate()
        {
            // Failure of the wrapped action makes this subaction fail too.
            if (action.Status == Status.Failed)
                Fail();

            // Guards the success and update steps after a possible Fail above.
            if (Status == Status.Running)
            {
                if (action.Status == Status.Succeeded && animationCompleted)
                {
                    Succeed();
                }
                else if (action.Status == Status.Running)
                {
                    action.Update();
                }
            }
        }

        /// <summary>
        /// Invoked when it is requested to stop the action.
        /// </summary>
        protected override void OnStop()
        {
            // Only a running wrapped action is stopped; an unstarted one is left alone.
            if (action != null && action.Status == Status.Running)
            {
                action.Stop();
            }
        }

    }
}

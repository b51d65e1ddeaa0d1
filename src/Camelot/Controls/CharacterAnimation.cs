/*
 * Drives a character's Animator. While the character is not running, each frame feeds the navmesh
 * velocity in local space into VelocityX and VelocityZ; Run holds VelocityZ at 1 until
 * StopRunning. Play sets Run, Walk and Standing as bools and everything else as a trigger, and
 * stores an optional completion callback for each animation, keyed by the Animator hash of its
 * name.
 */
using System;
using System.Collections.Generic;
using Camelot.Entities;
using UnityEngine;

namespace Camelot.Controls {
    [RequireComponent(typeof(Character))]
    public class CharacterAnimation : MonoBehaviour {
        private Character _character;
        private Character character {
            get {
                if (_character == null) { _character = GetComponent<Character>(); }
                return _character;
            }
        }

        private Animator _animator;
        private Animator animator {
            get {
                if (_animator == null) {  _animator = GetComponentInChildren<Animator>(); }
                return _animator;
            }
        }

        /// <summary>
        /// While true, Update stops overwriting the velocity parameters, so the value set by Run
        /// holds.
        /// </summary>
        private bool running = false;

        public enum AnimationExitEvent { OnStart, OnNoTransitionOrFullyFinished, OnFinished, OnTwoPartAnimationFinished }

        /// <summary>
        /// Keyed by Animator.StringToHash of the animation name; a null callback is stored as well.
        /// </summary>
        public Dictionary<int, Action<AnimationExitEvent>> OnAnimationFinished = new Dictionary<int, Action<AnimationExitEvent>>();

        private void Update() {
            if (!running) {
                animator.SetFloat("VelocityX", GetVelocity().x);
                animator.SetFloat("VelocityZ", GetVelocity().z);
            }
        }

        public void Run() {
            running = true;
            animator.SetFloat("VelocityZ", 1f);
        }

        public void StopRunning() {
            animator.SetFloat("VelocityZ", 0);
            running = false;
        }

        private Vector3 GetVelocity() {
            var velocity = character.controls.GetVelocity();
            // Local space makes VelocityZ the forward speed and VelocityX the sideways speed
            // relative to the character's facing.
            return transform.InverseTransformDirection(velocity);
        }

        public void Play(Character.Animations animation, Action<AnimationExitEvent> OnDonePlaying = null, bool resetTriggers = true) {
            switch (animation) {
                case Character.Animations.Run:
                case Character.Animations.Walk:
                case Character.Animations.Standing:
                    animator.SetBool(animation.ToString(), true);
                    break;
                default:
                    // By default other pending triggers are cleared first, so an earlier queued
                    // trigger does not fire after this one.
                    if (resetTriggers) { Reset(); }
                    animator.SetTrigger(animation.ToString());
                    break;
            }
            var key = Animator.StringToHash(animation.ToString());
            // A second Play of the same animation replaces its earlier callback.
            if (!OnAnimationFinished.ContainsKey(key)) {
                OnAnimationFinished.Add(key, OnDonePlaying);
            } else {
                OnAnimationFinished[key] = OnDonePlaying;
            }
        }

        void Reset() {
            foreach (var key in Enum.GetNames(typeof(Character.Animations))) {
                // Standing, Run and Walk are bools and None has no parameter, so resetting them as
                // triggers is skipped.
                if (key == Character.Animations.Standing.ToString()) { continue; }
                if (key == Character.Animations.Run.ToString() || key == Character.Animations.Walk.ToString()) { continue; }
                if (key == Character.Animations.None.ToString()) { continue; }
                animator.ResetTrigger(key);
            }
        }

        public void StopPlayingAnimation() {
            // Only the Idle trigger and the Run and Walk bools change; Standing is left as it is.
            animator.SetTrigger(Character.Animations.Idle.ToString());
            animator.SetBool(Character.Animations.Run.ToString(), false);
            animator.SetBool(Character.Animations.Walk.ToString(), false);
        }

        internal bool IsStanding() {
            return animator.GetBool("Standing");
        }

        internal void SetStanding(bool value) {
            animator.SetBool("Standing", value);
        }
    }
}

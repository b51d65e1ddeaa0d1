using System;
using Camelot.Controls;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Entities
{
    /// <summary>
    /// A person in the story. It moves through CharacterControls, plays animations through
    /// CharacterAnimation, holds items in its hands and can occupy a seat.
    /// </summary>
    public class Character : Entity, IPlaceable<Character>
    {
        /// <summary>
        /// Each name is also an Animator parameter: Run, Walk and Standing are bools, the others
        /// triggers. None must stay first (0), and the order is saved with furniture.
        /// </summary>
        public enum Animations
        {
            None,
            Idle,
            Standing,
            Run,
            Walk,
            Put,
            Draw,
            Getup,
            Attack,
            Hit,
            Dodge,
            Pocket,
            Sheathe,
            Take,
            Pickup,
            Give,
            Cast,
            CastSelf,
            Kneel,
            FDance,
            MDance,
            Lying,
            Sit,
            Drink,
            Unpocket,
            PutDown,
            Die
        }

        /// <summary>
        /// How the character looks. The names are those of the appearance actions; a new character
        /// is bald, black-haired, naked and of skin colour 0.
        /// </summary>
        [Serializable]
        public class Profile
        {
            public string hairColor = "Black";
            public string hairStyle = HairStyles.Bald.ToString();
            public string outfit = Outfits.Naked.ToString();
            public string skinColor = "0";
            public int age;
        }

        public Profile profile = new Profile();

        /// <summary>
        /// The seat the character sits on, or null. Standing up or walking away clears it, which
        /// frees the seat.
        /// </summary>
        public OccupiedPosition<Character> occupiedPosition;

        /// <summary>
        /// The follow camera.
        /// </summary>
        public UnityEngine.Camera CameraRig;

        [SerializeField]
        internal Transform leftHand;

        [SerializeField]
        internal Transform rightHand;

        public CharacterControls controls => GetComponent<CharacterControls>();

        public CharacterAnimation animation => GetComponent<CharacterAnimation>();

        /// <summary>
        /// On the Animator child.
        /// </summary>
        public CharacterIK IK => GetComponentInChildren<CharacterIK>();

        public bool Standing => animation.IsStanding();

        public OccupiedPosition<Character> GetOccupiedPosition()
        {
            return occupiedPosition;
        }

        /// <summary>
        /// With oneTime, leftover triggers are cleared first, so that only this animation plays.
        /// </summary>
        public void Animate(Animations animation, Action<CharacterAnimation.AnimationExitEvent> callback = null, bool oneTime = false)
        {
            this.animation.Play(animation, callback, oneTime);
        }

        /// <summary>
        /// A character that is not standing only stands up, and is called back on a later try.
        /// Otherwise the move is issued and the callback runs at once.
        /// </summary>
        public void TryMoveTo(Vector3 destination, Action onMoveIssued)
        {
            if (!Standing)
            {
                StandUp();
                return;
            }
            occupiedPosition = null;
            controls.MoveTo(destination);
            onMoveIssued();
        }

        public void StandUp()
        {
            animation.SetStanding(true);
            occupiedPosition = null;
        }

        /// <summary>
        /// The left hand reaches for the item where it is, and then holds it.
        /// </summary>
        public void HoldLeft(GameObject item)
        {
            IK.SetLeftHand(item.transform);
            Hold(item, leftHand);
        }

        public void HoldRight(GameObject item)
        {
            Hold(item, rightHand);
        }

        /// <summary>
        /// The item sits on the hand anchor, moved by its own hand offset.
        /// </summary>
        private void Hold(GameObject item, Transform hand)
        {
            item.transform.SetParent(hand);
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.Item().AdjustHandOffset();
        }

        public bool IsHoldingItem()
        {
            return leftHand.GetComponentInChildren<Item>() || rightHand.GetComponentInChildren<Item>();
        }
    }
}

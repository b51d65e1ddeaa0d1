/*
 * Checks at once whether the named seat can take the named character; if so, it occupies the seat
 * and succeeds, otherwise it fails.
 */
using UnityEngine;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    public class CheckSeat : Subaction
    {
        public override string Name { get { return "CheckSeat"; } }
        public override int ArgumentCount { get { return 2; } }

        public CheckSeat(params string[] args) : base(args) { }

        protected override void OnStart()
        {
            GameObject characterObj = Place.Find(Arguments[0]);
            Character character = null;
            GameObject seatObj = Place.Find(Arguments[1]);

            if (seatObj && characterObj && (character = characterObj.Character())) {
                var seat = seatObj.GetComponent<Seat>();
                var posSeat = seatObj.GetComponent<SeatPosition>();
                // A Seat component takes priority: its default position replaces any SeatPosition
                // found directly on the object.
                if (seat) {
                    posSeat = seat.GetPosition(seat.DefaultPosition);
                }
                if (posSeat && posSeat.CanOccupy(character)) {
                    posSeat.Occupy(character);
                    Succeed();
                    return;
                }
            }

            // Reached for a missing object, a non-character, no seat position, or a position that
            // cannot be occupied.
            Fail();
        }
    }
}

/*
 * Furniture whose seats are the SeatPosition components under it, collected again on each editor
 * validation; GetPosition returns the seat on a given transform, or null.
 */
using Camelot.Entities;
using Camelot.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Camelot.Entities {
    public class Seat : Furniture, IOccupiable < SeatPosition,Character > {

        #region EDITOR CODE
        public void OnValidate() {
            base.OnValidate();
            this.positions = this.GetComponentsInChildren<SeatPosition>()?.ToList();
        }
        #endregion

		#region fields
		[SerializeField]
		private List<SeatPosition> positions;
		#endregion

		#region properties
		public List<SeatPosition> Positions {
			get {
				return positions;
			}
		}
		#endregion

		#region methods
		public SeatPosition GetPosition(Transform transform) {
			return Positions.FirstOrDefault(z=>z.transform.Equals(transform));
		}
		#endregion

	}
}

/*
 * Furniture whose slots are the SurfacePosition children, collected on editor validation. With no
 * transform, GetPosition returns the first slot and throws if there is none; otherwise it returns
 * the first slot whose ground-level positions include that transform, or null.
 */
using Camelot.Entities;
using Camelot.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Camelot.Entities {
    public class Surface : Furniture, IOccupiable <SurfacePosition, Item> {

        #region EDITOR CODE
        public void OnValidate () {
            base.OnValidate();
            this.positions = this.GetComponentsInChildren<SurfacePosition>()?.ToList();
        }
		#endregion

		#region fields
		[SerializeField]
		private List<SurfacePosition> positions;
		#endregion

		#region properties
		public List<SurfacePosition> Positions {
			get {
				return positions;
			}
		}
		#endregion

		#region methods
		public SurfacePosition GetPosition(Transform transform = null) {
			if (transform == null) { return Positions.First(); }
			return Positions.FirstOrDefault(z=>z.groundLevelPositions != null && z.groundLevelPositions.Length > 0 && z.groundLevelPositions.FirstOrDefault(x=>x.Equals(transform)));

		}
        #endregion
    }
}

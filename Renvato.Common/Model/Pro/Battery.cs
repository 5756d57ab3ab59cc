/*
 * Records one battery reading as a timestamp with full-charge and design capacities, stored as
 * given; neither constructor sets Id.
 */
using System;

namespace Renvato.Common.Model.Pro {
	public class Battery {
		public Battery() { }

		public Battery(DateTime date, int fullCharge, int designCharge) {
			Date = date;
			FullChargeCapacity = fullCharge;
			DesignCapacity = designCharge;
		}

		public int Id { get; set; }
		public DateTime Date { get; set; }
		public int FullChargeCapacity { get; set; }
		public int DesignCapacity { get; set; }
	}
}

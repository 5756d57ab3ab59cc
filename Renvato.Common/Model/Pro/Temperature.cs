/*
 * One temperature sample of a timestamp, a load and a temperature, with a Note that the
 * three-value constructor leaves null.
 */
using System;

namespace Renvato.Common.Model.Pro {
	public class Temperature {
		public Temperature() {

		}

		public Temperature(DateTime date, int load, int temp) {
			Date = date;
			Load = load;
			Temp = temp;
		}

		public int Id { get; set; }
		public DateTime Date { get; set; }
		public int Load { get; set; }
		public int Temp { get; set; }
		public string Note { get; set; }
	}
}

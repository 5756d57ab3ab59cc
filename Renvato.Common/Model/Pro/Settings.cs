/*
 * Holds the user's switches for temperature, battery and scheduled-test features, plus the
 * schedule interval.
 */
namespace Renvato.Common.Model.Pro {
	public class Settings {
		public Settings() { }

		public bool EnableTemp { get; set; }
		public bool EnableBattery { get; set; }
		public bool EnableSchedule { get; set; }
		public int ScheduleInterval { get; set; }
	}
}

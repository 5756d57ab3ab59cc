/*
 * Plain data holder with four string fields; the second constructor fills them, and both extras
 * default to empty strings.
 */
using System;

namespace Renvato.Common.Model {
	public class Part {
		public Part() { }

		public Part(string name, string type, string extra1 = "", string extra2 = "") {
			Name = name;
			Type = type;
			Extra1 = extra1;
			Extra2 = extra2;
		}

		public string Name { get; set; }
		public string Type { get; set; }
		public string Extra1 { get; set; }
		public string Extra2 { get; set; }
	}
}

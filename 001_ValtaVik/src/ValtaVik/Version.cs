/*
 * Gives fixed version numbers and last-update text as constant static properties; nothing is
 * stored or computed.
 */
using System;

namespace ValtaVik
{
	public static class Version
	{
		public static int VersionMajor {
			get { return 1; }
		}
		
		public static int VersionMinor {
			get { return 9; }
		}
		
		public static int Build {
			get { return 5; }
		}
		
		public static string LastUpdatedOn {
			get { return "17.06.2013"; }
		}
		
		public static string LastUpdatedBy {
			get { return "devuser"; }
		}
	}
}

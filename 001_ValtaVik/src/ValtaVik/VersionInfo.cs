/*
 * Serializable holder for version details, with plain get/set properties over private fields. The
 * numbers start at 0, the update strings start empty and Keyword starts null. Version is built on
 * each read by joining major, minor and build with dots, so 2, 0, 3 gives "2.0.3".
 */
using System;

namespace ValtaVik
{
	[Serializable]
	public class VersionInfo
	{
		private string keyword;

		private int majorVersion = 0;

		private int minorVersion = 0;

		private int build = 0;

		private string lastUpdatedOn = "";

		private string lastUpdatedBy = "";

		public string Keyword {
			set { keyword = value; }
			get { return keyword; }
		}

		public int MajorVersion {
			set { majorVersion = value; }
			get { return majorVersion; }
		}

		public int MinorVersion {
			set { minorVersion = value; }
			get { return minorVersion; }
		}

		public int Build {
			set { build = value; }
			get { return build; }
		}

		public string Version {
			get { return majorVersion + "." + minorVersion + "." + build; }
		}

		public string LastUpdatedOn {
			get { return lastUpdatedOn; }
			set { lastUpdatedOn = value; }
		}

		public string LastUpdatedBy {
			get { return lastUpdatedBy; }
			set { lastUpdatedBy = value; }
		}
	}
}

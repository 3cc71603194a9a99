/*
 * Serializable holder of an ApplicationVersion, a string-to-string dictionary of version entries
 * and a UI language string.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
	[Serializable]
	public class BackEndInformation
	{
		public ApplicationVersion ApplicationVersion { get; set; }
		public Dictionary<string, string> VersionInfos { get; set; }
		public string UILanguage { get; set; }

	}
}

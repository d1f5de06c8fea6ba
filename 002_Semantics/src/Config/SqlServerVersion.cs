/*
 * Splits a dotted version string into integer Major, Minor and Build; it needs at least three
 * numeric parts, and any further parts are ignored.
 */
using System;
using System.Message;

namespace Semantics.Config
{
	public class SqlServerVersion
	{
		public string VersionString;			// 7.0
		public int Major;
		public int Minor;
		public int Build;

		public SqlServerVersion(string version)
		{
			VersionString=version;

			char[] c=new char[]{'.'};
			string[] vs=version.Split(c);
			Major=Convert.ToInt32(vs[0]);
			Minor=Convert.ToInt32(vs[1]);
			Build=Convert.ToInt32(vs[2]);
		}
	}
}

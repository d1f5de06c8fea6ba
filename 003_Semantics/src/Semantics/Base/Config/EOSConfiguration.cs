/*
 * Reads and writes settings kept in the local machine registry under Software. Some values are
 * cached in static fields and loaded lazily. The two flags use -1 to mean "not loaded yet", and
 * the string settings use null for the same purpose. Per-application values live one level deeper,
 * under Software\Mind\<appname>, and are reached through the two- and three-argument overloads.
 * Connection strings come from SQLConfig objects held in a list, with one object per application
 * name, created on first lookup. Refresh reloads the "Mind" SQL settings and overwrites both
 * cached flags.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using Telvenex.Mind.Config;

namespace Semantics.Base.Config
{
	/// <summary>
	/// Summary description for EOSConfiguration.
	/// </summary>
	public class EOSConfiguration
	{
		public static string ApplicationName = "Mind";
		private static string instancename = "Mind";
		private static string servername;
		/// <summary>
		/// Holds -1 until first read. After loading, 1 means enabled and any other number means
		/// disabled.
		/// </summary>
		public static int iEnableSingleSignOn = -1;
		public static string DefaultSingleSignOnProvider = "/iServicePort";
		private static string ssoprovider;
		public static int iEnableSSL = -1;
		private static string webserviceip;
		private static string webservicename;
		private static string m_FilesDirectory;
		public static string m_ConnectionString;
		private static System.Collections.ArrayList m_SQLConfig;

		static public string InstanceName
		{
			get{return instancename;}
			set{instancename = value;}
		}

		public static bool EnableSingleSignOn
		{
			get
			{
				// Loads lazily with a default of 1, so single sign-on counts as on when the
				// registry holds no integer value.
				if (iEnableSingleSignOn == -1)
					RefreshConfigInt("EnableSingleSignOn", ref iEnableSingleSignOn, 1);
				if (iEnableSingleSignOn == 1) return true;
				else return false;
			}
		}

		public static string SingleSignOnProvider
		{
			get
			{
				// A null field triggers a registry read. The non-null default means later reads
				// normally come from the cache.
				if (ssoprovider == null)
					RefreshConfigString("SingleSignOnProvider", ref ssoprovider, DefaultSingleSignOnProvider);
				return ssoprovider;
			}
			set
			{
				ssoprovider = value;
				// The cache is updated even if the registry write fails, because SetRegistryValue
				// swallows its exceptions.
				SetRegistryValue("SingleSignOnProvider", value);
			}
		}

		public static bool EnableSSL
		{
			get
			{
				// The default is 0, so SSL stays off unless the registry stores the integer 1.
				if (iEnableSSL == -1)
					RefreshConfigInt("EnableSSL", ref iEnableSSL, 0);
				if (iEnableSSL == 1) return true;
				else return false;
			}
		}

		public EOSConfiguration()
		{
		}
 

		/// <summary>
		/// Reads a value directly under Software\&lt;ApplicationName&gt;. It returns null when that
		/// key or the value is absent.
		/// </summary>
		public static object GetRegistryValue(string item)
		{
			RegistryKey local=Registry.LocalMachine;
			local = local.OpenSubKey("Software");
			local = local.OpenSubKey(ApplicationName);
			if (local == null) return null;
			return local.GetValue(item);
		}

		/// <summary>
		/// Opens the keys writable and creates the application key when it is missing. Any
		/// exception is caught and discarded, so callers never see a failed write.
		/// </summary>
		public static void SetRegistryValue(string item, object Value)
		{
			try
			{
				RegistryKey local=Registry.LocalMachine;
				local = local.OpenSubKey("Software", true);
				RegistryKey sub = local.OpenSubKey(ApplicationName, true);
				if (sub == null)
					sub = local.CreateSubKey(ApplicationName);
				sub.SetValue(item, Value);
			}
			catch(Exception err)
			{
				string serr = err.Message;
			}
		}

		//从注册表中读取项目的值
		public static string LoadItemsVal(string item)
		{
			// Requires the value to exist, because a missing one yields null and calling ToString
			// on it throws.
			return GetRegistryValue(item).ToString();
		}
		//向注册表中写值
		public static void SetItemsVal(string item, string val)
		{
			SetRegistryValue(item, val);
		}

		public static void Refresh()
		{		
			// GetSQLConfig creates the "Mind" entry if none exists, so this line always has an
			// object to refresh.
			GetSQLConfig("Mind").Refresh();

			RefreshConfigInt("EnableSingleSignOn", ref iEnableSingleSignOn, 1);
			RefreshConfigInt("EnableSSL", ref iEnableSSL, 0);
		}

		private static void RefreshConfigString(string valname, ref string val, string valdefault)
		{
			// The cast assumes a string value; a DWORD stored under this name throws
			// InvalidCastException.
			string aval = (string)GetRegistryValue(valname);
			if (aval != null)
			{
				val = aval;
			}
			else
				val = valdefault;
		}

		private static void RefreshConfigInt(string valname, ref int val, int valdefault)
		{
			object aval = GetRegistryValue(valname);
			// Only a boxed int (a DWORD) is accepted. For example, a string value "1" falls back
			// to valdefault.
			if (aval != null && aval is int)
			{
				val = (int)aval;
			}
			else
				val = valdefault;
		}

		public static string WebServiceIP
		{
			get
			{
				// With a null default, a missing value leaves the field null, so every read
				// queries the registry again.
				if (webserviceip == null)
					RefreshConfigString("WebServiceIP", ref webserviceip, null);
				return webserviceip;
			}
			set
			{
				webserviceip = value;
				SetRegistryValue("WebServiceIP", value);
			}
		}

		public static string WebServiceName
		{
			get
			{
				if (webservicename == null)
					RefreshConfigString("WebServiceName", ref webservicename, null);
				return webservicename;
			}
			set
			{
				webservicename = value;
				SetRegistryValue("WebServiceName", value);
			}
		}

		public static string FilesDirectory
		{
			// Not cached: each read goes to Software\Mind\<InstanceName> through the two-argument
			// overload.
			get{return (string)GetRegistryValue(InstanceName, "FilesDirectory");}
		}

		public static string ConnectionString
		{
			get{return SQLConnectionString(InstanceName);}
			set
			{
				GetSQLConfig(InstanceName).ConnectionString = value;
			}
		}

		public static string SpConnectionString
		{
			get
			{
				return SQLConnectionString("Suopei");
			}
		}

		public static string TrainingConnectionString
		{
			get
			{
				return SQLConnectionString("Training");
			}
			set
			{
				GetSQLConfig("Training").ConnectionString = value;
			}
		}

		public static string ToolConnectionString
		{
			get{return SQLConnectionString("eServiceTool");}
			set{GetSQLConfig("eServiceTool").ConnectionString = value;}
		}

		/// <summary>
		/// Searches the list linearly by appname. On a miss, it creates and appends a new
		/// SQLConfig, so every later call with the same name shares that object.
		/// </summary>
		public static SQLConfig GetSQLConfig(string appname)
		{
			if (m_SQLConfig == null) m_SQLConfig = new System.Collections.ArrayList();
			SQLConfig sqlconfig;
			for (int i = m_SQLConfig.Count, n = 0; n < i; n++)
			{
				sqlconfig = (SQLConfig)m_SQLConfig[n];
				if (sqlconfig.appname == appname)
				{
					return sqlconfig;
				}
			}
			sqlconfig = new SQLConfig(appname);
			m_SQLConfig.Add(sqlconfig);
			return sqlconfig;
		}

		public static string SQLConnectionString(string appname)
		{
			SQLConfig sqlconfig = GetSQLConfig(appname);
			return sqlconfig.ConnectionString;
		}

		/// <summary>
		/// Walks Software\Mind\&lt;appname&gt;. If either key is missing, it traces an error and
		/// returns null, and it closes the keys it opened.
		/// </summary>
		public static object GetRegistryValue(string appname, string item)
		{
			RegistryKey local=Registry.LocalMachine;
			RegistryKey software = local.OpenSubKey("SOFTWARE");
			RegistryKey ver = software.OpenSubKey("Mind");
			if (ver == null)
			{
				Trace.TraceError("No key 'Mind' Under software!");
				return null;
			}
			ver = ver.OpenSubKey(appname);
			software.Close();
			if (ver == null)
			{
				Trace.TraceError("No key '" + appname + "' Under software!");
				return null;
			}
			object ret = ver.GetValue(item);
			ver.Close();
			return ret;
		}

		/// <summary>
		/// Unlike the single-level overload, this creates both missing keys and rethrows every
		/// exception after reading its message.
		/// </summary>
		public static void SetRegistryValue(string appname, string item, object Value)
		{
			try
			{
				RegistryKey local = Registry.LocalMachine;
				RegistryKey software = local.OpenSubKey("SOFTWARE", true);
				RegistryKey mind = software.OpenSubKey(EOSConfiguration.ApplicationName, true);
				if (mind == null)
					mind = software.CreateSubKey(EOSConfiguration.ApplicationName);
				RegistryKey ver = mind.OpenSubKey(appname, true);
				if (ver == null)
					ver = mind.CreateSubKey(appname);
				ver.SetValue(item, Value);
				ver.Close();
				mind.Close();
				software.Close();
			}
			catch (System.Security.SecurityException e)
			{
				string serr = e.Message;
				throw e;
			}
			catch (Exception err)
			{
				string serr = err.Message;
				throw err;
			}
		}

		/// <summary>
		/// A null valdefault marks the item as required: a missing value throws, naming both the
		/// app and the item.
		/// </summary>
		public static void RefreshConfigString(string appname, string valname, ref string val, string valdefault)
		{
			string aval = (string)GetRegistryValue(appname, valname);
			if (aval != null)
			{
				val = aval;
			}
			else
			{
				if (valdefault == null)
					throw new Exception("没有找到配置项!App:" + appname + ";Item:" + valname);
				val = valdefault;
			}
		}
	}
}

using System;
using System.Diagnostics;
using System.Reflection;
using System.Message;
using System.IO;

namespace Semantics
{

	public class NLP
	{
		/// <summary>
		/// Load a bridge. A bridge can be used to connects natural language management system.  
		/// <para>Default bridge is 'Semantics.Middle.dll'.</para>
		/// </summary>
		private static IBridge _bridge;

		public static IBridge Bridge
		{
			get
			{
				// The bridge is loaded once and cached.
				if(_bridge==null)
				{
					Assembly assembly=Assembly.GetExecutingAssembly();
					// The folder of the code base's local path (its root kept, also where paths begin with '/').
					string dir=Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);


					// Find the bridge in the code base path or the current path


					string dir2=Environment.CurrentDirectory;

					Trace.TraceInformation("Codebase:"+dir);



					string filepathname=null;



					// The code base directory is searched before the current directory.
					filepathname=FindFile(dir);

					if(filepathname==null)
					{
						filepathname=FindFile(dir2);
					}

					if(filepathname==null)
						throw new Exception("在'"+dir+"'和'"+dir2+"'找不到文件'Semantics.Middle.dll'!");



					// reflect a IBridge type


					try
					{
						Assembly	ass=Assembly.LoadFile(filepathname);
						string		str="Semantics.Bridge";
						// CreateInstance returns null if the type is missing, which leaves _bridge
						// null so the next access loads again.
						object obj=ass.CreateInstance(str);
						_bridge=(IBridge)obj;
					}
					catch(Exception ex)
					{
						throw ex;
					}
				}
				return _bridge;
			}
		}

		private static string FindFile(string directory)
		{
			string ret=directory+"\\Semantics.Middle.dll";
			if(File.Exists(ret))
				return ret;
			else
				return null;
		}

		public static string CodeBase
		{
			get
			{
				Assembly assembly=Assembly.GetExecutingAssembly();
                return assembly.CodeBase;
			}
		}

		/// <summary>
		/// Initialize the system through the bridge.
		/// </summary>
		public static void Initialize()
		{
			Assembly assembly=Assembly.GetExecutingAssembly();

			Trace.TraceInformation("Codebase:"+assembly.CodeBase);

			Bridge.Initialize();
		}

		public static void Initialize(IGraph graphbase)
		{
			Assembly assembly=Assembly.GetExecutingAssembly();

			Trace.TraceInformation("Codebase:"+assembly.CodeBase);

			// Graphbase must be set before Initialize.
			Bridge.Graphbase=graphbase;
			Bridge.Initialize();
		}

		/// <summary>
		/// Create a new semantic parser.
		/// </summary>
		public static IParser CreateSemanticParser()
		{
			return Bridge.CreateSemanticParser();
		}

		public static IDictionary Dictionary
		{
			get
			{
				return Bridge.Dictionary;
			}
		}

		public static void ShowClassHierarchy()
		{
			Bridge.ShowClassHierarchy();
		}

		public static IGraph Ontology
		{
			get
			{
				return Bridge.Ontology;
			}
		}
	}
}

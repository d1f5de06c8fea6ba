/*
 * Sends warnings to WarnEvent subscribers, who decide through the Warning's Cancel flag whether to
 * go on.
 */
using System;
using System.Message;
using Warning = Semantics.Base.MindObject.Warning;
using WarningException = Semantics.Base.MindObject.WarningException;

namespace Semantics
{
	public class MindObject:IMindObject
	{
		public event WarningEventHandler WarnEvent;

		/// <summary>
		/// Throws when nobody subscribes. Otherwise it returns whatever Cancel the handlers set.
		/// </summary>
		public bool Warn(string message)
		{
			if(WarnEvent==null)
				throw new Exception("No warning handler!");
			Warning warning=new Warning(message);
			WarnEvent(this,warning);
			return warning.Cancel;
		}

		/// <summary>
		/// Throws WarningException unless a subscriber sets Cancel, so only a cancelled warning
		/// lets execution continue.
		/// </summary>
		public void Warn(Warning warning)
		{
			if(WarnEvent==null)
				throw new WarningException(warning);
			WarnEvent(this,warning);
			if(warning.Cancel==false)
				 throw new WarningException(warning);
		}

		protected void Log(string log)
		{
			System.Console.Write(log);
		}
	}
}

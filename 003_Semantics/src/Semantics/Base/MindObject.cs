/*
 * Lets subclasses report a warning to subscribers of WarnEvent, who can set Cancel on it. The two
 * Warn overloads differ in what they do with that answer and with a missing handler.
 */
using Semantics;
using System;
using System.Security.Permissions;

namespace Semantics.Base
{
	/// <summary>
	///  This class is the base class for classes that form the
	/// backbone of the mind.
	/// </summary>
	///	
	public class MindObject
	{
        public class Warning:EventArgs
        {
            public string Message;
            public bool Cancel=false;

            public Warning()
            {
                
            }
            public Warning(string message)
            {
                Message=message;
            }
        }
        public class WarningException:Exception
        {
            public Warning Warning;
            
            public WarningException(Warning warning)
            {
                this.Warning=warning;
            }

            public override string ToString()
            {
                return "Warning:Warning"+Warning.Message+"\r\n"+base.ToString();
            }
        }
        public delegate void WarningEventHandler(MindObject sender,Warning    warning);

        public event WarningEventHandler WarnEvent;

        /// <summary>
        /// Raises WarnEvent with a new Warning and passes the handler's Cancel choice back to the
        /// caller. With no subscriber it throws a plain Exception rather than a WarningException.
        /// </summary>
        protected bool Warn(string message)
        {
            if(WarnEvent==null)
                throw new Exception("No warning handler!");
            Warning warning=new Warning(message);
            WarnEvent(this,warning);
            return warning.Cancel;
        }

        /// <summary>
        /// Here Cancel set to true means "accept and go on". Unless a handler sets it, the warning
        /// is thrown as a WarningException, and with no subscriber it is thrown at once.
        /// </summary>
        protected void Warn(Warning warning)
        {
            if(WarnEvent==null)
                throw new WarningException(warning);
            WarnEvent(this,warning);
            if(!warning.Cancel)
                throw new WarningException(warning);
        }
        
    }
}

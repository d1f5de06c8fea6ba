/*
 * Keeps one DialogueSession per correspondent id in the Sessions Hashtable, creating it on first
 * request and then raising SessionCreatedEvent. GetCorrespondentSession turns an e-mail into an id
 * through CoLogger, registering the correspondent when the lookup gives -1, and refreshes the
 * session's e-mail and nickname on every call. GetSesssionPool lazily builds one shared instance,
 * though the public constructor still allows separate pools, each with its own table.
 */
using System;
using System.Collections;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Pyramid.Brain;

namespace Pyramid.Brain
{
	/// <summary>
	/// Session management for MDE.
	/// </summary>
	public class SessionPool
	{
		#region Private Members

		private IMessagingSystem _messagingsystem = null;
		
		#endregion

		public IMessagingSystem MessagingSystem 
		{
			get
			{
				return _messagingsystem;
			}
		}
		#region SessionCreatedEventHandler

		public delegate void SessionCreatedEventHandler(SessionPool sender, SessionCreatedEventArgs e);

		public class SessionCreatedEventArgs : EventArgs
		{
			public DialogueSession Session;
			public SessionCreatedEventArgs(DialogueSession session)
			{
				Session = session;		
			}

		}
		public event SessionCreatedEventHandler SessionCreatedEvent;
#endregion

		#region Public Members
		
		public Hashtable Sessions = new Hashtable();

		CoLogger cologger = new CoLogger();
		#endregion

		#region Constructor
		public SessionPool()
		{
		}
		#endregion

		#region Start up

		private static SessionPool sessionPool = null;
		/// <summary>
		/// Creates the shared pool on the first call and returns that same instance on later calls.
		/// </summary>
		public static SessionPool GetSesssionPool()
		{
			if(sessionPool==null)
				sessionPool = new SessionPool();
			return sessionPool;
		}

		#endregion
		/// <summary>
		/// Get the session of the correspondent with the given e-mail, registering the correspondent when unknown.
		/// </summary>
		/// <param name="Email">E-mail of the correspondent</param>
		/// <param name="nickname">Nickname of the correspondent</param>
		/// <returns>Session corresponding to the correspondent</returns>
		public DialogueSession GetCorrespondentSession(string Email,string nickname)
		{
			int correspondentid=  cologger.GetCorrespondentId(Email);
			// A lookup result of -1 means the e-mail is unknown, so a correspondent record is
			// created and its new id is used instead.
			if(correspondentid==-1)correspondentid = cologger.CreateCorrespondent(Email,nickname);
			DialogueSession session = GetDialogueSession(correspondentid);
			// Both values are overwritten on every call, so the latest nickname given for an
			// e-mail wins.
			session.Correspondent.Email = Email;
			session.Correspondent.NickName = nickname;
			return session;
		}

		public DialogueSession GetDialogueSession(int cid)
		{
			DialogueSession session = (DialogueSession)Sessions[cid];
			// The Hashtable indexer yields null for an id it does not hold, which is what marks a
			// first request.
			if(session == null)
			{
				session = new DialogueSession(cid);
				Sessions.Add(cid,session);
				// The event is raised only for a new session, and only after it is in the table,
				// so handlers can already look it up by id.
				if(SessionCreatedEvent!=null)
					SessionCreatedEvent(this,new SessionCreatedEventArgs(session));
			}
			return session;
		}
	}
}

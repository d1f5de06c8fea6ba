/*
 * Holds process-wide shared state: a lazily created Reference instance that raises an event when a
 * RemotablePyramid is created, plus static rule, word-segmentor and pattern-set objects.
 * RuleManager and SNPatternSet are built and loaded on first access and then reused, so every
 * later reader sees the same object. UpdateRules re-runs initialization on the shared rule
 * manager.
 */
using System;

using KnowledgeBase.Pattern;
using KnowledgeBase;
using Semantics.Rule;
using Telvenex.Mind.WordSegment;
using Telvenex.Mind.Pattern;
using Telvenex.Mind;

namespace Pyramid
{
	public class Reference
	{
		private static Reference reference;

		public static Reference GetReference()
		{
			if (reference == null) reference = new Reference();
			return reference;
		}

		private static RuleManager m_RuleManager = null;
		public static RuleManager RuleManager
		{
			get
			{
				if (m_RuleManager == null)
				{
					m_RuleManager = new RuleManager();
					m_RuleManager.Initialize();
				}
				return m_RuleManager;
			}
		}

		public static void UpdateRules()
		{
			RuleManager.Initialize();
		}

		public static IWordSegmentor WordSegmentor;

		/// <summary>
		/// Checks run in order and the first match wins, so Caliber outranks everything else.
		/// AttributeConflict is consulted only when DefeatedBy and EquivalentTo are both null. For
		/// example, a node with Caliber null and both DefeatedBy and EquivalentTo set gives 3.
		/// </summary>
		public static int GetSemanticNodeImage(Telvenex.Mind.SemanticNode node)
		{
			if (node.Caliber != null) return 5;
			else if (node.DefeatedBy != null && node.EquivalentTo != null) return 3;
			else if (node.DefeatedBy == null && node.EquivalentTo != null) return 2;
			else if (node.DefeatedBy != null && node.EquivalentTo == null) return 1;
			else if (node.AttributeConflict != null) return 4;
			else return 0;
		}

		private static SNPatternSet m_SNPatternSet = null;
		public static SNPatternSet SNPatternSet
		{
			get
			{
				if ( m_SNPatternSet == null )
				{
					m_SNPatternSet = new SNPatternSet();
					m_SNPatternSet.LoadFromDatabase();
				}
				return m_SNPatternSet;
			}
		}

		public class RemoteablePyramidCreatedEventArgs : EventArgs
		{
			public RemotablePyramid RemotablePyramid;
			public RemoteablePyramidCreatedEventArgs(RemotablePyramid rp)
			{
				RemotablePyramid = rp;
			}
		}
		public delegate void RemoteablePyramidCreatedEventHandler(Reference sender, RemoteablePyramidCreatedEventArgs e);

		public event RemoteablePyramidCreatedEventHandler RemoteablePyramidCreatedEvent;
		public void OnRemoteablePyramidCreated(RemotablePyramid rp)
		{
			if (RemoteablePyramidCreatedEvent != null)
				RemoteablePyramidCreatedEvent(this, new RemoteablePyramidCreatedEventArgs(rp));
		}
	}
}

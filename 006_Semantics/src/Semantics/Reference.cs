/*
 * Keeps process-wide shared objects as static members: the rule manager and the SN pattern set are
 * built on first access and then reused, the word segmentor is a field callers assign, and
 * GetReference hands out one lazily created instance that carries the RemotablePyramid creation
 * event. GetSemanticNodeImage maps a semantic node's state to an image index.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Semantics.Base;
using KnowledgeBase.Pattern;

namespace Semantics{
	public class Reference
    {
        #region delegate methods
        private static Reference reference;
		/// <summary>
		/// Creates the instance on the first call and returns that same object afterwards; the
		/// public constructor still lets other code make separate instances, each with its own
		/// event subscribers.
		/// </summary>
		public static Reference GetReference()
		{
			if(reference == null)
				reference = new Reference();
			return reference;
		}
        #endregion delegate methods




        #region constructor
        public Reference()
        {
            
        }
        #endregion constructor

        #region RuleManager
        private static Semantics.Rule.RuleManager m_RuleManager;
        public static Semantics.Rule.RuleManager RuleManager
        {
            get
            {
                // Initialized once when first created; later reads return it as is.
                if (m_RuleManager == null)
                {
                    m_RuleManager = new Semantics.Rule.RuleManager();
                    m_RuleManager.Initialize();
                }
                return m_RuleManager;
            }
        }

        public static void UpdateRules()
        {
            // Goes through the property, so when no manager exists yet Initialize runs twice: once
            // on creation, once here.
            RuleManager.Initialize();
        }
        #endregion RuleManager
        #region new methods
        /// <summary>
        /// 得到图片索引的静态方法：
        /// 1.有口径的语义节点（5）
        /// 2.有反驳并且被等价的语义节点显示为 “x=”（3）
        /// 3.没有反驳但是被等价的语义节点显示为“=”（2）
        /// 4.有反驳但是没有被等价的语义节点显示为“x”（1）
        /// 5.有冲突的节点显示为“！”（4）
        /// 6.普通节点显示为空白（0）
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>

        public static int GetSemanticNodeImage(SemanticNode node)
        {
            int result;
            // Checks run in priority order, so a node in several states gets the first: Caliber
            // set returns 5 whatever else is set, and AttributeConflict is reached only when
            // DefeatedBy and EquivalentTo are both null, so a defeated node with a conflict
            // returns 1.
            if (node.Caliber != null)
            {
                result = 5;
            }
            else if (node.DefeatedBy != null && node.EquivalentTo != null)
            {
                result = 3;
            }
            else if (node.DefeatedBy == null && node.EquivalentTo != null)
            {
                result = 2;
            }
            else if (node.DefeatedBy != null && node.EquivalentTo == null)
            {
                result = 1;
            }
            else if (node.AttributeConflict != null)
            {
                result = 4;
            }
            else
            {
                result = 0;
            }
            return result;
        }
        #endregion new methods
        #region Data
        public static string BinPath
        {
            get { return System.AppDomain.CurrentDomain.BaseDirectory; }
        }        

        /// <summary>
        /// Stays null until assigned from outside; nothing here creates it.
        /// </summary>
        public static Semantics.Base.IWordSegmentor WordSegmentor;

        #region SNPatternSet
        /// <summary>
        /// 语义树模式集合
        /// </summary>
        static SNPatternSet m_SNPatternSet;
        public static SNPatternSet SNPatternSet
        {
            get
            {
                // Loads from the database once, on first access; later reads reuse the loaded set.
                if (m_SNPatternSet == null)
                {
                    m_SNPatternSet = new SNPatternSet();
                    m_SNPatternSet.LoadFromDatabase();
                }
                return m_SNPatternSet;
            }
        }
        #endregion
        #endregion
        #region events
        public event RemoteablePyramidCreatedEventHandler RemoteablePyramidCreatedEvent;

        public delegate void RemoteablePyramidCreatedEventHandler(Reference sender, RemoteablePyramidCreatedEventArgs e);

        public class RemoteablePyramidCreatedEventArgs : EventArgs
        {
            public RemotablePyramid RemotablePyramid;
            public RemoteablePyramidCreatedEventArgs(RemotablePyramid rp)
            {
                RemotablePyramid = rp;
            }
        }
        #endregion


        public void OnRemoteablePyramidCreated(RemotablePyramid rp)
        {
            // Raises the event only when there are subscribers; with none, rp goes nowhere.
            if (RemoteablePyramidCreatedEvent != null) RemoteablePyramidCreatedEvent(this, new RemoteablePyramidCreatedEventArgs(rp));
        }
    }
}

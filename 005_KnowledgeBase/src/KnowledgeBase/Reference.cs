using System;
using System.Collections.Generic;
using System.Collections;

using Telvenex.Mind;
using Telvenex.Mind.Dictionary;

using KnowledgeBase.Pattern;
using KnowledgeBase.Ontology;
using KnowledgeBase.ConceptionLattice;
using KnowledgeBase.UI;

using KnowledgeBase.Slat;
using KnowledgeBase.Storage;

namespace KnowledgeBase
{    
    /// <summary>
    /// Static, lazily created objects shared by the whole program.
    /// </summary>
    public class Reference
    {
        #region private static data members
        private static Telvenex.Mind.Dictionary.Dictionary dict;
        private static OntologyPool ontologypool;
        private static ConceptionHierarchy m_ConceptionHierarchy;
        public static KnowledgeSet KnowledgeSet;
        private static KnowledgeBaseUI _knowledgeBaseUI;
        private static PatternManager patternManager;
        public static ICPBInporter CPBInporter;

        private static Hashtable m_KnowledgeSetPool;
        #endregion
        public static void Wakeup()
        {
            WakeupFromFile();
        }
        /// <summary>
        /// Deserialize replaces Reference.KnowledgeSet with the stored one.
        /// </summary>
        public static void WakeupFromFile()
        {
            KnowledgeStorage.Deserialize();
        }
        /// <summary>
        /// Requires KnowledgeSet to be set already.
        /// </summary>
        public static void WakeupFromDatabase()
        {
            KnowledgeSet.Reload();
        }
        #region public static data properties
        public static Telvenex.Mind.IDictionary Dictionary
        {
            get
            {
                // The program's dictionary is its knowledge set's, once one is set.
                if (KnowledgeSet != null && KnowledgeSet.Dictionary != null)
                    return KnowledgeSet.Dictionary;
                // This fallback dictionary is only returned while no knowledge set supplies one.
                // Words put into it are not seen once a set does.
                if (dict == null)
                    dict = new Telvenex.Mind.Dictionary.Dictionary();
                return dict;
            }
        }
        public static OntologyPool OntologyPool
        {
            get
            {
                if (ontologypool == null)
                    ontologypool = new OntologyPool();
                return ontologypool;
            }
        }
        public static IConceptionHierarchy ConceptionHierarchy
        {
            get
            {
                if (m_ConceptionHierarchy == null)
                {
                    // Init_Load runs once, on first access.
                    m_ConceptionHierarchy = new ConceptionHierarchy();
                    ((IConceptionHierarchy)m_ConceptionHierarchy).Init_Load();
                }
                return m_ConceptionHierarchy;
            }
        }
        public static KnowledgeBaseUI KnowledgeBaseUI
        {
            get
            {
                if (_knowledgeBaseUI == null)
                {
                    // The UI binds to the knowledge set present at first access. Replacing
                    // KnowledgeSet later does not rebuild it.
                    if (KnowledgeSet == null)
                        throw new Exception("Reference.KnowledgeSet is null!");
                    _knowledgeBaseUI = new KnowledgeBaseUI(KnowledgeSet);
                }
                return _knowledgeBaseUI;
            }
        }
        public static PatternManager PatternManager
        {
            get
            {
                // The program's pattern manager is its knowledge set's, once one is set.
                if (KnowledgeSet != null && KnowledgeSet.PatternManager != null)
                    return KnowledgeSet.PatternManager;
                if (patternManager == null)
                    patternManager = new PatternManager();
                return patternManager;
            }
        }
        #endregion

        #region public static methods  
        /// <summary>
        /// One KnowledgeSet per name, created and cached on first request. This pool is separate
        /// from Reference.KnowledgeSet, and a null name throws.
        /// </summary>
        public static KnowledgeSet GetKnowledgeSet(string setname)
        {
            if (m_KnowledgeSetPool == null)
                m_KnowledgeSetPool = new Hashtable();
            KnowledgeSet ks = (KnowledgeSet)m_KnowledgeSetPool[setname];
            if (ks == null)
            {
                ks = new KnowledgeSet(setname);
                m_KnowledgeSetPool.Add(setname, ks);
            }
            return ks;
        }            
        #endregion
    }
}

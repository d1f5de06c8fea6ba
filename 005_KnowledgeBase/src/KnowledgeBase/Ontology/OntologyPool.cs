/*
 * Caches graphs by ontology name. GetOntology loads a graph from the database on its first request
 * and returns the cached one after that. Reload refills every cached graph in place.
 */
namespace KnowledgeBase.Ontology
{
    public class OntologyPool
    {
        #region Field
        /// <summary>
        /// Created lazily by GetOntology; while it is null, Reload has nothing to do.
        /// </summary>
        private System.Collections.Hashtable m_OntolotyHashtable;
        #endregion

        #region Method
        /// <summary>
        /// 获取一个本体,如果它在Pool里存在直接返回，否则从数据库中加载它
        /// </summary>
        /// <param name="ontology">需要读取的本体</param>
        /// <returns>返回读取到的本体</returns>
        public Pyramid.Graph GetOntology(string ontology)
        {
            if (m_OntolotyHashtable == null) m_OntolotyHashtable = new System.Collections.Hashtable();
            // The Hashtable indexer yields null for an absent key, so a miss falls through to
            // loading.
            Pyramid.Graph result = (Pyramid.Graph)m_OntolotyHashtable[ontology];
            if (result == null)
            {
                result = new Pyramid.Graph();
                Pyramid.Memory memory = new Pyramid.Memory(ontology);
                memory.LoadGraphFromDatabase(result);
                m_OntolotyHashtable.Add(ontology, result);
            }
            return result;
        }

        /// <summary>
        /// Clearing and reloading each graph object in place keeps the same instances. References
        /// already handed out by GetOntology therefore see the reloaded content.
        /// </summary>
        public void Reload()
        {
            if (m_OntolotyHashtable == null) return;
            System.Collections.IDictionaryEnumerator e = m_OntolotyHashtable.GetEnumerator();
            while (e.MoveNext())
            {
                string key = (string)e.Key;
                Pyramid.Graph g = (Pyramid.Graph)e.Value;
                g.Clear();
                Pyramid.Memory memory = new Pyramid.Memory(key);
                memory.LoadGraphFromDatabase(g);
            }
        }
        #endregion
    }
}

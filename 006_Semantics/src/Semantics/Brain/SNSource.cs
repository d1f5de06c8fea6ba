/*
 * Keeps a list of element and source id pairs for nodes. Its visibility check returns false for
 * any node and source.
 */
using System.Collections.Generic;
using Semantics.Base;
using Telvenex.Mind.DataAccess;

namespace Semantics.Brain{
    class SNSource
    {
        struct ElementSource{
            int ElementId;
            int SourceId;
        }
        List<ElementSource> NodeSources=new  List<ElementSource>();
        private bool IsNodeVisible(int nodeid, int sourceid)
        {
            return false;
        }
    }
}

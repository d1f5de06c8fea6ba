/*
 * Groups semantic patterns for one role by the role's index within a pattern. GetRoleInPatterns
 * returns the list for an index, creating and storing an empty one on first request so callers can
 * add to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Telvenex.Mind.Pattern
{
    public sealed class RolePatterns
    {
        public String Role;
        private Hashtable RoleInPatterns = new Hashtable();

        public RolePatterns(String role)
        {
            this.Role = role;
        }

        public List<SemanticPattern> GetRoleInPatterns(int roleindex)
        {
            // The Hashtable indexer gives null for an absent key, which marks an index not yet
            // seen.
            object value = RoleInPatterns[roleindex];
            List<SemanticPattern> patternlist = null;
            if (value == null)
            {
                patternlist = new List<SemanticPattern>();
                RoleInPatterns.Add(roleindex, patternlist);
            }
            else
                patternlist = (List<SemanticPattern>)value;
            return patternlist;
        }
    }
}

/*
 * Holds plain text molecules and actions, whose text form joins the act, the entity's text and the
 * description, skipping any part that is null.
 */
using System;

namespace Telvenex.Mind.SemanticWeb
{
    public class Molecule
    {
        public string Text;
    }
    public class Action:Molecule
    {
        public string Act = null;
        public Entity Entity = null;
        public string Desciption = null;

        public override string ToString()
        {
            string action = Act;
            if (Entity != null)
                action += Entity.ToString();
            if (Desciption != null)
                action += Desciption;
            return action;
        }
    }
}

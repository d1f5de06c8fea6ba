/*
 * Builds a Dialogue from an XML document in one pass over party blocks and their utterances,
 * enrolling each utterance and linking its trigger by numeric id.
 */
using System;
using System.Xml;
using Semantics.Base;

namespace Semantics.Dialogue
{
    class DialogueXmlReadWriter
    {
        // 从调用结足构化的语料中读入语料
        public static Dialogue Read(XmlDocument xml)
        {
            Dialogue dialogue = new Dialogue();

            // The document element is read as the root; each of its children is
            // one party's block.
            XmlNode root = xml.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                // Both attributes are required: a missing one makes the indexer return null and
                // reading Value throws.
                string party = node.Attributes["party"].Value;
                string id = node.Attributes["id"].Value;

                int seq = 0;
                foreach (XmlNode utterancenode in node.ChildNodes)
                {
                    Utterance utterance = Xml2Utteramce(utterancenode);
                    utterance.Party = party;
                    dialogue.EnrollUtterance(utterance);

                    // The trigger is looked up right after this utterance is enrolled, so it can
                    // only resolve against utterances enrolled by this point; a null lookup aborts
                    // the whole read.
                    XmlAttribute tr = utterancenode.Attributes["trigger"];
                    if (tr != null)
                    {
                        // Convert.ToInt32 throws on a non-numeric value, which also aborts
                        // reading.
                        int trid = Convert.ToInt32(tr.Value);
                        utterance.Trigger = (Utterance)dialogue.ResolveNode(trid);
                        if (utterance.Trigger == null)
                            throw new Exception("No utterance with id '" + trid + "'!");
                    }

                }
            }

            return dialogue;
        }

        /// <summary>
        /// Takes the node's full inner text as the utterance value and its required "id" attribute,
        /// parsed as an integer, as its identifier.
        /// </summary>
        private static Utterance Xml2Utteramce(XmlNode xmlnode)
        {
            Utterance utterance = new Utterance();
            utterance.Value = xmlnode.InnerText;
            utterance.Id = Convert.ToInt32(xmlnode.Attributes["id"].Value);
            return utterance;
        }

    }
}

/*
 * Connects the host to the knowledge base held by Reference. Initialize wakes Reference and, if a
 * graph base was set beforehand, installs it as the ontology. The ontology is exposed both as an
 * IGraph and as an IDictionary. Each of the two tool windows is kept as a single instance, brought
 * to the front when already open; its FormClosed handler clears the field so the next request
 * creates a new window.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Message;
using KnowledgeBase;

namespace Semantics
{
	public class Bridge : IBridge, Semantics.Base.ISemantics
	{
		private HierarchyWindow hierarchywindow;
		private Form semanticpatternsform;
		private IGraph graphbase;

		#region IBridge Members

		void IBridge.Initialize()
		{
			Reference.Wakeup();
			// A graph base given before Initialize stands as the ontology of the loaded set.
			if (graphbase != null)
				Reference.KnowledgeSet.Ontology = (Pyramid.Graph)graphbase;
		}

		IGraph IBridge.Graphbase
		{
			set { graphbase = value; }
		}

		IGraph IBridge.Ontology
		{
			get { return Reference.KnowledgeSet.Ontology; }
		}

		Form IBridge.ShowClassHierarchy()
		{
			if (hierarchywindow == null)
			{
				hierarchywindow = new HierarchyWindow();
				hierarchywindow.FormClosed += new FormClosedEventHandler(hierarchywindow_FormClosed);
				hierarchywindow.Show();
			}
			else
			{
				hierarchywindow.BringToFront();
			}
			return hierarchywindow;
		}
		#endregion 
		#region ISemantics Members
		void Semantics.Base.ISemantics.ShowSemanticNodeDialog(Telvenex.Mind.SemanticNode semanticnode, Control owner)
		{
			Semantics.TELRARA.SemanticNodeDlg dlg = new Semantics.TELRARA.SemanticNodeDlg(semanticnode);
			// Shown modally over the owner, so this call returns only after the dialog closes.
			dlg.ShowDialog(owner);
		}

		Form Semantics.Base.ISemantics.ShowSemanticPattners()
		{
			if (semanticpatternsform == null)
			{
				semanticpatternsform = new KnowledgeBase.Pattern.PatternWindow(Reference.KnowledgeSet.PatternSet);
				semanticpatternsform.FormClosed += new FormClosedEventHandler(semanticpatternsform_FormClosed);
				semanticpatternsform.Show();
			}
			else
			{
				semanticpatternsform.BringToFront();
			}
			return semanticpatternsform;
		}

		private void semanticpatternsform_FormClosed(object sender, FormClosedEventArgs e)
		{
			semanticpatternsform = null;
		}
		#endregion
		private void hierarchywindow_FormClosed(object sender, FormClosedEventArgs e)
		{
			hierarchywindow = null;
		}
		IParser IBridge.CreateSemanticParser()
		{
			return new SemanticParser();
		}
		IDictionary IBridge.Dictionary
		{
			// Returns the same ontology object that the Ontology property returns.
			get { return Reference.KnowledgeSet.Ontology; }
		}
	}
}

/*
 * Both explicit IHierarchy overloads hand the choice of a conception to an instance of
 * KnowledgeBase.HierarchyWindow, created by reflection from the running assembly, and return
 * whatever node it picks.
 */
using System;
using System.Reflection;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Telvenex.Mind.DataAccess;
using KnowledgeBase;
using KnowledgeBase.Pattern;

//Summary namespace(s) for the KnowledgeBase functionality
namespace KnowledgeBase.ConceptionLattice
{	
	/// <summary>
	/// Summary description for Ontology.
	/// </summary>
	public class Ontology:IHierarchy 
	{
		Pyramid.Node IHierarchy.ChooseConception(string currentconception)
		{
			try
			{
				// The type is found from its full name string at run time, so renaming or moving
				// that class breaks this call only when it runs, not at compile time. The created
				// object must itself implement IHierarchy for the cast that follows.
				object obj=System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("KnowledgeBase.HierarchyWindow");
				Pyramid.Node node= ((IHierarchy)obj).ChooseConception(currentconception);
				return node;
			}
			catch(Exception error)
			{
				throw error;
			}
		}

		Pyramid.Node IHierarchy.ChooseConception(Pyramid.Node original)
		{
			try
			{
				object obj=System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("KnowledgeBase.HierarchyWindow");
				Pyramid.Node node= ((IHierarchy)obj).ChooseConception(original);
				return node;
			}
			catch(Exception error)
			{
				throw error;
			}
		}
	}
}

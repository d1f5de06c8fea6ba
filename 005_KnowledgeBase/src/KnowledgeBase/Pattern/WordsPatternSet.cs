/*
 * Keeps word patterns, which are sequences of typed word roles, in a list and in a prefix tree.
 * The tree's top level is keyed by the first word's role type. Each further word is keyed by its
 * functor text when its role is Functional, or by its role type otherwise. The node for a
 * pattern's last word holds that pattern. FromStrings builds patterns from "text/RoleType"
 * strings, and EnrollWordsPattern adds them to both the list and the tree.
 */
using System;
using System.Collections.Generic;

using Telvenex.Mind;
using Semantics.Base;

namespace KnowledgeBase.Pattern
{
 public class WordsPatternSet
 {
  KnowledgeSet KnowledgeSet;
  public List<WordsPattern> WordsPatternList = new List<WordsPattern>();
  public SortedList<WordsPattern.WordRoleType, WordsPatternTreeNode> WordsPatternTree = new SortedList<WordsPattern.WordRoleType, WordsPatternTreeNode>();

  public WordsPatternSet(KnowledgeSet knowledgeset)
  {
   KnowledgeSet = knowledgeset;
  }

  public void Clear()
  {
   WordsPatternList.Clear();
   WordsPatternTree.Clear();
  }

  public void LoadWordPatterns()
  {
   System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
   doc.Load("WordsPatterns.xml");
  }

  void Test()
  {
   // Both samples begin with an Initial word, so the second pattern reuses the top-level node made
   // by the first.
   string[][] patternstrings = new string[2][] {
     new string[] {"[行为]/Initial", "一/Functional", "[行为]/Repeater"},
     new string[] {"[行为]/Initial", "[行为]/Repeater"}
    };
   foreach (string[] ps in patternstrings)
   {
    WordsPattern pattern = FromStrings(ps);
    EnrollWordsPattern(pattern);
   }
  }

  WordsPattern FromStrings(string[] patternstrings)
  {
   WordsPattern pattern = new WordsPattern();
   char[] separators = new char[] { '/' };
   foreach (string patternstring in patternstrings)
   {
    // The text before '/' is kept only as the functor of a Functional role. "一/Functional" gives
    // Functional with functor "一", while "[行为]/Repeater" gives Repeater with its text dropped.
    string[] parts = patternstring.Split(separators);
    WordsPattern.WordRole role = new WordsPattern.WordRole();
    role.WordRoleType = WordRoleTypeFromString(parts[1]);
    if (role.WordRoleType == WordsPattern.WordRoleType.Functional) role.Functor = parts[0];
    pattern.Words.Add(role);
   }
   return pattern;
  }

  WordsPattern.WordRoleType WordRoleTypeFromString(string typestring)
  {
   // The name must exactly match one of the first three enum values, by ToString; any other string
   // throws.
   for (int i = 0; i < 3; i++)
   {
    WordsPattern.WordRoleType type = (WordsPattern.WordRoleType)i;
    if (type.ToString() == typestring) return type;
   }
   throw new Exception("'" + typestring + "' 不是有效的 WordsPattern.WordRoleType!");
  }

  void EnrollWordsPattern(WordsPattern pattern)
  {
   WordsPatternList.Add(pattern);
   WordsPatternTreeNode parent = null;
   // Roots are keyed by role type only, so two patterns that start with different Functional words
   // share one root, which keeps the WordRole of the first pattern enrolled.
   if (WordsPatternTree.ContainsKey(pattern.Words[0].WordRoleType))
   {
    parent = WordsPatternTree[pattern.Words[0].WordRoleType];
   }
   else
   {
    parent = new WordsPatternTreeNode();
    parent.WordRole = pattern.Words[0];
    WordsPatternTree.Add(pattern.Words[0].WordRoleType, parent);
   }
   WordsPatternTreeNode node = GetPatternTreeNode(parent, pattern, 1, true);
  }

  /// <summary>
  /// Walks down one word per call, starting at index. When createWhenNotFound is false, it returns
  /// null at the first missing step. The last word's node gets EndWithPattern, which replaces any
  /// pattern ending there before. For example, [Initial, 一 Functional, Repeater] goes Initial root,
  /// then functor child "一", then Repeater child.
  /// </summary>
  WordsPatternTreeNode GetPatternTreeNode(WordsPatternTreeNode parent, WordsPattern pattern, int index, bool createWhenNotFound)
  {
   WordsPatternTreeNode current = null;
   WordsPattern.WordRoleType type = pattern.Words[index].WordRoleType;
   if (type == WordsPattern.WordRoleType.Functional)
   {
    if (parent.FunctorChildren.ContainsKey(pattern.Words[index].Functor)) current = parent.FunctorChildren[pattern.Words[index].Functor];
   }
   else
   {
    if (parent.RepeaterChildren.ContainsKey(type)) current = parent.RepeaterChildren[type];
   }

   if (current == null)
   {
    if (!createWhenNotFound) return null;
    current = new WordsPatternTreeNode();
    current.WordRole = pattern.Words[index];
    current.Parent = parent;
    if (type == WordsPattern.WordRoleType.Functional)
     parent.FunctorChildren.Add(pattern.Words[index].Functor, current);
    else
     parent.RepeaterChildren.Add(type, current);
   }
   if (index == pattern.Words.Count - 1)
   {
    current.EndWithPattern = pattern;
    return current;
   }
   else
    return GetPatternTreeNode(current, pattern, index + 1, createWhenNotFound);
  }
 }
}

using System;
using System.Runtime.Remoting;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// Event handler for patterns
	/// </summary>
	public delegate void PatternEventHandler(object sender,PatternEventArgs e);
}

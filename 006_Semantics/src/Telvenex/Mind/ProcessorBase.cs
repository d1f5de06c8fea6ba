using System;
using Pyramid;
using Semantics.Base;

namespace Telvenex.Mind
{
	/// <summary>
	/// Base for processing steps; subclasses override the overload they support.
	/// </summary>
	class ProcessorBase
	{
		/// <summary>
		/// Calling an overload that is not overridden throws.
		/// </summary>
		public virtual TELRARATree Process(TELRARATree inputTree)
		{
			throw new Exception("Please override it");
		}

        /// <summary>
        /// Implementated by the inherited class.
        /// </summary>
        /// <param name="inputNodes"></param>
        /// <returns></returns>
		public virtual NodeBase[] Process(NodeBase[] inputNodes)
		{
            throw new Exception("Please override this function");
        }
	}
}

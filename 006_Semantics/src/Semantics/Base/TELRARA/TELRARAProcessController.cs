/*
 * Runs a fixed chain of processors over a TELRARATree: Process starts from a tree sized by the
 * input string's length, hands each step's output to the next in array order, and keeps every
 * intermediate tree in that step's StepTree.
 */
using Telvenex.Mind.Pattern;
using Semantics.Base;

namespace Semantics.Base.TELRARA
{
	/// <summary>
	/// HCCC处理过程控制器的摘要说明。
	/// </summary>
	class TELRARAProcessController
	{
		public TELRARATree Process(string symbols)
		{
			TELRARATree t = new TELRARATree(symbols.Length);
			for(int i=0;i<Procedures.Length;i++)
			{
				t = Procedures[i].Processor.Process(t);
				Procedures[i].StepTree = t;
			}
			return t;
		}

		/// <summary>
		/// Array order is run order; the first two steps use separate instances of the same
		/// segmentor type.
		/// </summary>
		private TELRARAProcedure[] Procedures = new TELRARAProcedure[]{new TELRARAProcedure("分词",new WordSegment.WordSegmentor())
				,new TELRARAProcedure("找出语句分隔符(。？！)",new WordSegment.WordSegmentor())
				,new TELRARAProcedure("句法分析",new Semantics.TELRARA.TELRARAProcessor(null))
			};

		private class TELRARAProcedure
		{
			string Name;
			public TELRARATree StepTree;
			public ProcessorBase Processor=null;
			public TELRARAProcedure(string name, ProcessorBase processor)
			{
				Name = name;
				Processor = processor;
			}
		}
	}
}

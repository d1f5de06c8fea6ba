/*
 * Declares a segmenter that splits a sentence into an array of positions.
 */
using System.Windows.Forms;
using Pyramid;
using Semantics.Base;

namespace Telvenex.Mind
{
	/// <summary>
	/// WordSegmentor 中心词语切割器
	/// </summary>
	public interface IWordSegmentor
	{
		 Position[] Segment2(string sentence);
	}
	}

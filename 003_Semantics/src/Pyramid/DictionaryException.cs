/*
 * An Exception that carries only a message and adds no members.
 */
using System;

namespace Pyramid
{
	public class DictionaryException : Exception
	{
		public DictionaryException(string message) : base(message)
		{
		}
	}
}

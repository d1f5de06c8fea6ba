/*
 * Exception that carries only a message, passed on to the base Exception.
 */
using System;

namespace Semantics.Base
{
    public class ExplosionException : Exception
    {
        public ExplosionException(string message)
            : base(message)
        {
        }
    }
}

// Stands in for Ninject 3's ActivationException: a service that has no binding and cannot be
// bound to itself.
using System;

namespace Ninject
{
    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }
}

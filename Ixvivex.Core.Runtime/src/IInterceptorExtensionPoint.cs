/*
 * Registers an interceptor type for an intercepted target given as a Type or a string.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;
using System;

namespace Ixvivex.Core.Runtime
{
    [Experimental]
    public interface IInterceptorExtensionPoint
    {
        void AddInterceptor(Type intercepted, Type interceptor);

        void AddInterceptor(string intercepted, Type interceptor);
    }
}

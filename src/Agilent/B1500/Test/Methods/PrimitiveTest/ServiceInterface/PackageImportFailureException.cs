using System;

using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A package could not be imported into a test setup; the cause is the inner exception.
    /// </summary>
    public class PackageImportFailureException : NlsException
    {
        // --- CONSTRUCTORS ---

        public PackageImportFailureException(string packageName, Exception innerException)
            : base("The package '" + packageName + "' could not be imported.", innerException)
        {
        }
    }
}

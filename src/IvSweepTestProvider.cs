/*
 * Hands out I/V sweep setups to the host, either a new one built from the global setup context or
 * one rebuilt from a transport package. Packages whose name differs from IvSweepTestProfile.Name
 * are refused by returning null.
 */
using Agilent.B1500.Library.ServiceInterface;
using Agilent.B1500.Library;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.Transport.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class IvSweepTestProvider : PrimitiveTestProvider
    {
        
        // --- CONSTRUCTORS ---
        
        public IvSweepTestProvider()
            : base(new IvSweepTestProfile())
        {
            // NOTHING TO DO !!
        }
        
        
        // --- PUBLISHED METHODS ---
        
        public override object Clone()
        {
            // Returns the same instance, so a "clone" shares all state with the original.
            return this;
        }
        
        //Implements IPrimitiveTestProvider.CreateSetup(void)
        public override PrimitiveTestSetup CreateSetup()
        {
            // Uses the context constructor, which starts from IvSweepScriptFunction.CreateMinimum
            // instead of the default function.
            return new IvSweepTestSetup(Setup.GlobalContext);
        }
        
        //Implements IPrimitiveTestProvider.CreateSetup(PrimitiveTestSetup)
        public override PrimitiveTestSetup CreateSetup(Agilent.B1500.Transport.PrimitiveTestSetup package)
        {
            Throw.ForNull(package);
            // A name mismatch returns null rather than throwing.
            if (package.Name != IvSweepTestProfile.Name)
                return null;
            // The parameterless constructor first builds a default function from
            // Setup.GlobalContext, and Import then overwrites it from the package.
            IvSweepTestSetup setup = new IvSweepTestSetup();
            // Import turns NlsException and SystemException failures into
            // PackageImportFailureException.
            setup.Import(package);
            return setup;
        }

    }
}

/*
 * Setup profile that ties the I/V sweep setup to a newly created IvSweepTestProfile. Copying and
 * cloning are delegated to the base class, which holds all the state.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Agilent.B1500.Library.ServiceInterface;
using Agilent.B1500.Library;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Guid and XmlRoot fix the COM identity and the XML element name and namespace.
    /// </summary>
    [Guid("C6DC066C-B08D-4904-96F4-9FCD209FE653")]
    [XmlRoot("IvSweepTestSetupProfile", Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix")]
    [FunctionModule(typeof(CodeModule), typeof(DataModule), typeof(PrivateProfile), ModificationControl=false)]
    public class IvSweepTestSetupProfile : PrimitiveTestSetupProfile
    {
        // --- CONSTRUCTORS ---
        
        public IvSweepTestSetupProfile()
            : base(new IvSweepTestProfile())
        {
            // NOTHING TO DO !!
        }
        
        
        /// <summary>
        /// All state lives in the base, so the copy constructor only passes the source on.
        /// </summary>
        protected IvSweepTestSetupProfile(IvSweepTestSetupProfile x)
            : base(x)
        {
            
        }
        
        
        // --- PUBLISHED METHODS ---
        
        public override object Clone()
        {
            // Used by base-class cloning so a copy stays an IvSweepTestSetupProfile.
            return new IvSweepTestSetupProfile(this);
        }
    }
}

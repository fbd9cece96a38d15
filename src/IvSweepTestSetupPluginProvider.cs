/*
 * Plugin provider for I/V sweep setups. It creates plugins that each wrap a new setup, recognizes
 * plugins by the type of the setup they hold, and reports one shared static profile.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Agilent.B1500.Library.ServiceInterface;
using Agilent.B1500.Library;
using Agilent.B1500.ObjectModels;
using Agilent.B1500.DataModels;
using Agilent.B1500.Analysis.Methods;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    [Guid("7C1F4CD3-F36C-4a4e-9EAA-EB475B8037D6")]
    [XmlRoot("IvSweepTestSetupPluginProvider", Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix")]
    [FunctionModule(typeof(CodeModule), typeof(DataModule), typeof(PrivateProfile), ModificationControl=false)]
    public class IvSweepTestSetupPluginProvider : PrimitiveTestSetupPluginProvider
    {
        /// <summary>
        /// One profile instance is shared by every provider instance and every clone.
        /// </summary>
        private static readonly IvSweepTestProfile testProfile = new IvSweepTestProfile();
        
        // --- CONSTRUCTORS ---
        
        public IvSweepTestSetupPluginProvider()
        {
            // NOTHING TO DO
        }
        
        protected IvSweepTestSetupPluginProvider(IvSweepTestSetupPluginProvider x)
            : base(x)
        {
            
        }
        
        
        // --- PUBLISHED METHODS ---
        
        public override object Clone()
        {
            // The copy constructor adds nothing beyond the base copy.
            return new IvSweepTestSetupPluginProvider(this);
        }
        
        
        public override ITestSetupPlugin CreateTestSetupPlugin()
        {
            // Each call wraps a newly built setup that uses the global setup context.
            return new TestSetupPlugin(new IvSweepTestSetup(Setup.GlobalContext));
        }
        
        
        public override bool CanCreate(ITestSetupPlugin plugin)
        {
            // A null plugin yields false. The type test also accepts setups of classes derived
            // from IvSweepTestSetup.
            return (null != plugin) && (plugin.TestSetup is IvSweepTestSetup);
        }
        
        
        protected override TestProfile GetTestProfile()
        {
            // Returns the shared static profile, not a copy.
            return testProfile;
        }
    }
}

/*
 * Describes the I/V sweep test kind to the host: a fixed display name, a description string and an
 * icon loaded from an embedded bitmap. The Name constant is also the package name that the
 * provider checks and the setup writes when setups are imported and exported.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Drawing;

using Agilent.B1500.Library.ServiceInterface;
using Agilent.B1500.Library;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Guid gives the class a fixed COM identity, and XmlRoot fixes the element name and namespace
    /// used when the profile is XML-serialized.
    /// </summary>
    [Guid("313ACA01-4B4D-4590-9794-73105EE07698")]
    [XmlRoot("IvSweepTestProfile", Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix")]
    [FunctionModule(typeof(CodeModule), typeof(DataModule), typeof(PrivateProfile), ModificationControl=false)]
    public class IvSweepTestProfile : PrimitiveTestProfile, IPrimitiveTestProfile, ITestProfile
    {
        
        // --- CONSTRUCTORS ---
        
        public IvSweepTestProfile()
        {
            // NOTHING TO DO !!
        }
        
        
        // --- PUBLISHED METHODS ---
        
        public const string Name = "I/V Sweep";
        
        
        // --- PROTECTED METHODS ---
        
        protected override string GetName()
        {
            // Returning the shared constant keeps the profile name identical to the name compared
            // in IvSweepTestProvider.CreateSetup and written by IvSweepTestSetup.Export.
            return Name;
        }
        
        
        protected override string GetDescription()
        {
            return "I/V Sweep Measurement using SMU(s) ( 4155B, 4156B, 4155C, 4156C )";
        }
        
        
        protected override Image GetIcon()
        {
            // A new Image is built on every call; nothing is cached.
            return CreateIcon();
        }
        
        
        // --- PRIVATE METHODS ---
        
        private static Image CreateIcon()
        {
            // The Bitmap(Type, string) constructor loads a manifest resource from the type's
            // assembly, with the name scoped to the type's namespace, and throws ArgumentException
            // if the resource is missing.
            return new Bitmap(typeof(IvSweepTestProfile), "IvSweepTestProfile.bmp");
        }
    }
}

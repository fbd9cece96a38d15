using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The translators of packages written under this program's own names: a unit name parses
    /// as an SMU (VSU, VMU, GNDU) or SPGU descriptor, a range name is looked up in the ranges of
    /// the SMU current and voltage monitors.
    /// </summary>
    public class DefaultParameterTranslatorSet : IParameterTranslatorSet, IUnitTranslator, ISmuMonitorSetupTranslator
    {
        // --- PUBLISHED PROPERTIES ---

        public IUnitTranslator Unit
        {
            get { return this; }
        }

        public ISmuMonitorSetupTranslator SmuMonitorSetup
        {
            get { return this; }
        }

        // --- PUBLISHED METHODS ---

        public ResourceDescriptor Translate(string text)
        {
            return ModuleMap.ParseUnit(text);
        }

        public IDescriptor TranslateImRange(string text)
        {
            return DescriptorFinder.Find(text, SmuIMonitorSetup.Ranges);
        }

        public IDescriptor TranslateVmRange(string text)
        {
            return DescriptorFinder.Find(text, SmuVMonitorSetup.Ranges);
        }
    }
}

using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The stop condition of an I/V-t sampling setup: enable, monitored datum (Name), event,
    /// threshold, event count and enable delay, each a value or a script.
    /// </summary>
    public interface IIvtSamplingStopConditionScript
    {
        bool Enabled { get; }

        IDescriptor Enable { get; set; }

        IQualifiedDouble EnableDelay { get; set; }

        IDescriptor Name { get; set; }

        string NameScript { get; set; }

        IDescriptorSet Names { get; }

        IQualifiedDouble Threshold { get; set; }

        string ThresholdScript { get; set; }

        IDescriptor Event { get; set; }

        string EventScript { get; set; }

        IQualifiedDouble EventCount { get; set; }
    }
}

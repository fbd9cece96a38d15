using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The monitors of a measurement, one per SMU channel, and the name of the time stamp datum.
    /// </summary>
    public abstract class MultiChannelSmuMonitorSetup : Setup
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// Off: no monitor, so neither the monitors nor the converters take part.
        /// LocalPotentiometer: the potentials are read locally, without the converters.
        /// Harvest: the monitors measure through the converters.
        /// </summary>
        public enum Modes
        {
            Off,
            LocalPotentiometer,
            Harvest
        }

        // --- PRIVATE FIELDS ---

        private readonly MonitorSetupSequence sequence;
        private string timeStampName;

        // --- CONSTRUCTORS ---

        protected MultiChannelSmuMonitorSetup(ISetupContext context, MonitorSetupSequence sequence)
            : base(context)
        {
            Throw.ForNull(sequence);
            this.sequence = sequence;
            timeStampName = string.Empty;
        }

        /// <summary>
        /// The copy holds a copy of the sequence.
        /// </summary>
        protected MultiChannelSmuMonitorSetup(MultiChannelSmuMonitorSetup x)
            : base(x)
        {
            sequence = (MonitorSetupSequence)x.sequence.Clone();
            timeStampName = x.timeStampName;
        }

        // --- PUBLISHED PROPERTIES ---

        public MonitorSetupSequence Sequence
        {
            get { return sequence; }
        }

        /// <summary>
        /// The name of the time stamp datum; empty (the default) for no time stamp.
        /// </summary>
        public string TimeStampName
        {
            get { return timeStampName; }
            set
            {
                Throw.ForNull(value);
                timeStampName = value;
            }
        }

        /// <summary>
        /// Off while the sequence holds no monitor, Harvest otherwise.
        /// </summary>
        public Modes Mode
        {
            get { return sequence.Count == 0 ? Modes.Off : Modes.Harvest; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Adds the measured data in sequence order, then the time stamp when it has a name.
        /// </summary>
        public void CollectData(DatumDescriptorSet data)
        {
            Throw.ForNull(data);
            for (int i = 0; i < sequence.Count; i++)
            {
                SmuIvMonitorSetup monitor = sequence[i] as SmuIvMonitorSetup;
                if (monitor != null)
                {
                    data.Add(new DatumDescriptor(monitor.Monitor.DatumName));
                }
            }
            if (timeStampName.Length > 0)
            {
                data.Add(new DatumDescriptor(timeStampName));
            }
        }
    }
}

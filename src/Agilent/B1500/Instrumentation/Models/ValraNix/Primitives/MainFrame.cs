using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The mainframe of an instrument: its model name (written to packages as
    /// "Context.MainFrame") and whether it can time-stamp measured data.
    /// </summary>
    public class MainFrame
    {
        // --- PRIVATE FIELDS ---

        private readonly string model;
        private readonly bool timeStampCapable;

        // --- CONSTRUCTORS ---

        public MainFrame(string model, bool timeStampCapable)
        {
            Throw.ForNull(model);
            this.model = model;
            this.timeStampCapable = timeStampCapable;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Model
        {
            get { return model; }
        }

        public bool TimeStampCapable
        {
            get { return timeStampCapable; }
        }
    }
}

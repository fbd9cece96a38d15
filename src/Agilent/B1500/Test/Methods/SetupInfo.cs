namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// What the test scheduler learns from a setup: the secondary sweep (VAR2), if any.
    /// </summary>
    public struct SetupInfo
    {
        // --- PUBLISHED PROPERTIES ---

        public string Var2Name { get; set; }

        public double Var2Start { get; set; }

        public double Var2StepWidth { get; set; }

        public int Var2StepCount { get; set; }

        /// <summary>
        /// The secondary sweep values, or null when there is no secondary sweep.
        /// </summary>
        public double[] Var2Values { get; set; }
    }
}

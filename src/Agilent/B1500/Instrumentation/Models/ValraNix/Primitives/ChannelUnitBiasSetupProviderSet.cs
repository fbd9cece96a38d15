using System;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The bias setup providers of every kind of channel unit; picks the provider of a unit.
    /// </summary>
    public abstract class ChannelUnitBiasSetupProviderSet
    {
        // --- PUBLISHED METHODS ---
        /// <summary>
        /// Creates the setup of the given unit with the first provider that takes it; a unit that
        /// no provider takes raises ArgumentException, a null argument ArgumentNullException.
        /// </summary>
        public ChannelUnitBiasSetup Create(ISetupContext context, ResourceDescriptor resDscr)
        {
            Throw.ForNullArgs(context, resDscr);
            foreach (ChannelUnitBiasSetupProvider provider in GetProviders())
            {
                if (provider.CanCreate(resDscr))
                {
                    return provider.CreateSetup(context, resDscr);
                }
            }
            throw new ArgumentException();
        }

        // --- PROTECTED METHODS ---
        protected abstract ChannelUnitBiasSetupProvider[] GetProviders();
    }
}

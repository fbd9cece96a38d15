using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.ObjectModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The base of every setup: the context (instrument configuration) it is made in, copying
    /// (a member-wise Clone, which setups holding other setups override) and the set-up hook.
    /// Also holds the global context, which the host sets to the configured instrument, and
    /// picks the parameter translators for a mainframe model.
    /// </summary>
    public abstract class Setup : VolatileObject
    {
        // --- PRIVATE FIELDS ---

        private static ISetupContext globalContext = new NullSetupContext();

        private readonly ISetupContext context;

        // --- CONSTRUCTORS ---

        protected Setup(ISetupContext context)
        {
            Throw.ForNull(context);
            this.context = context;
        }

        /// <summary>
        /// Copy constructor; the copy shares the context.
        /// </summary>
        protected Setup(Setup x)
        {
            Throw.ForNull(x);
            context = x.context;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The context of the configured instrument; a NullSetupContext (no unit installed) until
        /// the host sets it.
        /// </summary>
        public static ISetupContext GlobalContext
        {
            get { return globalContext; }
            set
            {
                Throw.ForNull(value);
                globalContext = value;
            }
        }

        public ISetupContext Context
        {
            get { return context; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The translators of package values written on a mainframe of the given model (an empty
        /// name when the package names none). Every model writes the units, ranges and modes
        /// under the same names, so each gets the default set.
        /// </summary>
        public static IParameterTranslatorSet GetTranslatorSetFrom(string modelName)
        {
            Throw.ForNull(modelName);
            return new DefaultParameterTranslatorSet();
        }

        /// <summary>
        /// Brings the setup into a consistent state; nothing to do here.
        /// </summary>
        public virtual void SetUp()
        {
        }

        // --- INTERNAL METHODS ---

        /// <summary>
        /// The unit as a unit of kind T: ArgumentNullException for null, ArgumentException for
        /// another kind of unit.
        /// </summary>
        internal static T AsUnit<T>(ResourceDescriptor resDscr) where T : ResourceDescriptor
        {
            Throw.ForNull(resDscr);
            T unit = resDscr as T;
            if (unit == null)
            {
                throw new ArgumentException();
            }
            return unit;
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// The member of the set equal to the value; ArgumentException when there is none,
        /// ArgumentNullException for null.
        /// </summary>
        protected static IDescriptor OneOf(IDescriptorSet set, IDescriptor value)
        {
            Throw.ForNull(value);
            int index = set.IndexOf(value);
            if (index < 0)
            {
                throw new ArgumentException();
            }
            return set[index];
        }

        // --- PROTECTED PROPERTIES ---

        /// <summary>
        /// Every unit installed in the context's instrument (a new set on each call).
        /// </summary>
        protected ResourceDescriptorSet ResDscrsInCtxt
        {
            get { return context.Configuration.Map.GetResourceDescriptors(); }
        }
    }
}

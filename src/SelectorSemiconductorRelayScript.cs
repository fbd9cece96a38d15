/*
 * Extends the semiconductor relay selector setup so that channel 1 and channel 3 can each hold
 * either a fixed relay state descriptor or a script text that is resolved to one later. Assigning
 * a descriptor through the public channel properties discards that channel's script. Evaluate
 * writes the resolved result through the base properties, so the script is kept for the next
 * evaluation. Pack writes each channel as its script when one is set, and otherwise as the
 * descriptor's text. Unpack reverses this: recognised state names become descriptors and any other
 * text is kept as a script.
 */
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.DataModels;
using Agilent.B1500.Transport;
 
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SelectorSemiconductorRelayScript : SelectorSemiconductorRelaySetup,
                                                    ISelectorSemiconductorRelayScript
    {
        /// <summary>
        /// Script text for channel 1. Null means the descriptor held by the base setup is used as
        /// is.
        /// </summary>
        private string ch1Script;
        private string ch3Script;

        /// <summary>
        /// Starts with no scripts, so both channels use the base setup's descriptors until a script
        /// is assigned.
        /// </summary>
        public SelectorSemiconductorRelayScript()
            : base(new NullSetupContext())
        {
            ch1Script = null;
            ch3Script = null;
        }

        /// <summary>
        /// Used by Clone. It passes the source to the base copy constructor and carries over both
        /// script strings.
        /// </summary>
        public SelectorSemiconductorRelayScript(SelectorSemiconductorRelayScript x)
            : base(x)
        {
            ch1Script = x.ch1Script;
            ch3Script = x.ch3Script;
        }

        public override IDescriptor Channel1
        {
            get
            {
                return base.Channel1;
            }
            set
            {
                base.Channel1 = value;
                // Setting a concrete descriptor drops any pending script for this channel. The
                // evaluation code assigns base.Channel1 directly so that it does not hit this
                // reset.
                ch1Script = null;
            }
        }

        public string Channel1Script
        {
            get
            {
                return ch1Script;
            }
            set
            {
                // Storing a script leaves the current descriptor in place until Evaluate resolves
                // the script.
                ch1Script = value;
            }
        }

        public override IDescriptor Channel3
        {
            get
            {
                return base.Channel3;
            }
            set
            {
                base.Channel3 = value;
                ch3Script = null;
            }
        }

        public string Channel3Script
        {
            get
            {
                return ch3Script;
            }
            set
            {
                ch3Script = value;
            }
        }

        public override object Clone()
        {
            return new SelectorSemiconductorRelayScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            // When the selector is disabled, no script is evaluated. Both channels keep their
            // current descriptors and no resolution error can be raised.
            if(Enabled)
            {
                EvaluateChannel1Script(context);
                EvaluateChannel3Script(context);
            }
        }

        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            // A script takes precedence, so a channel with both a script and a descriptor is
            // packed as its script text. Entries are always written at index 0.
            if(Channel1Script != null)
            {
                package.AddParameter("Measurement.Ag16440ASelector.SemiconductorRelay.Channel1",
                0,
                Channel1Script)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Ag16440ASelector.SemiconductorRelay.Channel1",
                0,
                Channel1.ToString())
                ;
            }

            if(Channel3Script != null)
            {
                package.AddParameter("Measurement.Ag16440ASelector.SemiconductorRelay.Channel3",
                0,
                Channel3Script)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Ag16440ASelector.SemiconductorRelay.Channel3",
                0,
                Channel3.ToString())
                ;
            }
        }

        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);
            Parameter par;
            par = package.Parameters["Measurement.Ag16440ASelector.SemiconductorRelay.Channel1"];

            if(par != null)
            {
                string state = null;
                par.GetValue(ref state);
                // Text that matches a known relay state becomes a descriptor, which also clears
                // any script through the Channel1 setter. Any other text, such as an expression,
                // is kept verbatim as the channel 1 script.
                IDescriptor value = SemiconductorRelayState.FindInSet(state);

                if(value != null)
                {
                    Channel1 = value;
                }
                else
                {
                    Channel1Script = state;
                }
            }

            // Channel 3 is restored the same way and independently. If a package lacks one
            // channel's entry, that channel is left untouched.
            par = package.Parameters["Measurement.Ag16440ASelector.SemiconductorRelay.Channel3"];

            if(par != null)
            {
                string state = null;
                par.GetValue(ref state);
                IDescriptor value = SemiconductorRelayState.FindInSet(state);

                if(value != null)
                {
                    Channel3 = value;
                }
                else
                {
                    Channel3Script = state;
                }
            }
        }

        private void EvaluateChannel1Script(IScriptContext context)
        {
            if(ch1Script == null)
            {
                return;
            }

            try
            {
                // Assigns through base.Channel1 so the script survives. The script's string result
                // must name a member of the relay state set.
                base.Channel1 = DescriptorResolver.Resolve(
                context.EvaluateAsString(ch1Script),
                SemiconductorRelayState.Set)
                ;
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException e)
            {
                // An unresolvable result is reported with the channel label, the offending value
                // and the allowed set. A script that does not yield a string propagates its
                // exception unchanged.
                throw new SelectorSemiconductorRelayOutOfOptionsException("CH 1",
                e.Value,
                SemiconductorRelayState.Set)
                ;
            }
        }

        private void EvaluateChannel3Script(IScriptContext context)
        {
            if(ch3Script == null)
            {
                return;
            }

            try
            {
                // Mirrors the channel 1 evaluation for channel 3. Errors are reported under the
                // label CH 3.
                base.Channel3 = DescriptorResolver.Resolve(
                context.EvaluateAsString(ch3Script),
                SemiconductorRelayState.Set)
                ;
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException e)
            {
                throw new SelectorSemiconductorRelayOutOfOptionsException("CH 3",
                e.Value,
                SemiconductorRelayState.Set)
                ;
            }
        }
    }
}

using System;
using System.Collections;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The units installed in an instrument: SMUs (with the VSU, VMU and GNDU, which are SMU
    /// descriptors with a qualifier) and SPGUs, in installation order. Every query returns a new
    /// set of new descriptors, so a caller may change what it gets.
    /// </summary>
    public class ModuleMap
    {
        // --- PRIVATE FIELDS ---

        private readonly ArrayList units;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// A map without units.
        /// </summary>
        public ModuleMap()
        {
            units = new ArrayList();
        }

        /// <summary>
        /// SMU1 to SMU<paramref name="smuCount"/> and SPGU1 to SPGU<paramref name="spguCount"/>.
        /// </summary>
        public ModuleMap(int smuCount, int spguCount)
            : this()
        {
            if (smuCount < 0 || spguCount < 0)
                throw new ArgumentOutOfRangeException();
            for (int index = 1; index <= smuCount; index++)
                units.Add(SmuDescriptor.Parse("SMU" + index));
            for (int index = 1; index <= spguCount; index++)
                units.Add(SpguDescriptor.Parse("SPGU" + index));
        }

        // --- PUBLISHED PROPERTIES ---

        public SpguDescriptorSet SpguDescriptors
        {
            get { return GetSpguDescriptors(); }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Parses a unit name as an SMU, VSU, VMU or GNDU, else as an SPGU; throws
        /// ArgumentException if it is neither (ArgumentNullException for null).
        /// </summary>
        public static ResourceDescriptor ParseUnit(string name)
        {
            Throw.ForNull(name);
            try
            {
                return SmuDescriptor.Parse(name);
            }
            catch (ArgumentException)
            {
            }
            try
            {
                return SpguDescriptor.Parse(name);
            }
            catch (ArgumentException)
            {
                throw new ArgumentException(string.Format("{0} is no unit name.", name));
            }
        }

        /// <summary>
        /// The SMUs proper, without VSU, VMU and GNDU.
        /// </summary>
        public SmuDescriptorSet GetSmuDescriptors()
        {
            return GetSmus(null);
        }

        public SmuDescriptorSet GetVsuDescriptors()
        {
            return GetSmus(typeof(VsuQualifier));
        }

        public SmuDescriptorSet GetVmuDescriptors()
        {
            return GetSmus(typeof(VmuQualifier));
        }

        public SmuDescriptorSet GetGnduDescriptors()
        {
            return GetSmus(typeof(GnduQualifier));
        }

        public SpguDescriptorSet GetSpguDescriptors()
        {
            SpguDescriptorSet set = new SpguDescriptorSet();
            foreach (ResourceDescriptor unit in units)
                if (unit is SpguDescriptor)
                    set.Add((SpguDescriptor)unit.Clone());
            return set;
        }

        /// <summary>
        /// Every installed unit: SMUs, VSUs, VMUs, GNDUs, then SPGUs.
        /// </summary>
        public ResourceDescriptorSet GetResourceDescriptors()
        {
            ResourceDescriptorSet set = new ResourceDescriptorSet();
            foreach (SmuDescriptorSet smus in new SmuDescriptorSet[] {
                GetSmuDescriptors(), GetVsuDescriptors(), GetVmuDescriptors(), GetGnduDescriptors() })
                for (int index = 0; index < smus.Count; index++)
                    set.Add(smus[index]);
            SpguDescriptorSet spgus = GetSpguDescriptors();
            for (int index = 0; index < spgus.Count; index++)
                set.Add(spgus[index]);
            return set;
        }

        // --- PRIVATE METHODS ---

        private SmuDescriptorSet GetSmus(Type qualifierType)
        {
            SmuDescriptorSet set = new SmuDescriptorSet();
            foreach (ResourceDescriptor unit in units)
            {
                if (!(unit is SmuDescriptor))
                    continue;
                Type type = unit.Qualifier == null ? null : unit.Qualifier.GetType();
                if (type == qualifierType)
                    set.Add((SmuDescriptor)unit.Clone());
            }
            return set;
        }
    }
}

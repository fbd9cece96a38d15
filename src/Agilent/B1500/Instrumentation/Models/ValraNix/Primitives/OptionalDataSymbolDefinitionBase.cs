using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The names of the optional data a measurement can output besides its channels: the index of
    /// each sample and its time stamp. An empty name means the datum is not output. A subclass
    /// passes each name on to the setup that outputs the datum.
    /// </summary>
    public abstract class OptionalDataSymbolDefinitionBase : ICloneable, IOptionalDataSymbolDefinition
    {
        // --- CONSTANTS ---

        public const string IndexKey = "OptionalDataSymbol.Index";
        public const string TimeStampKey = "OptionalDataSymbol.TimeStamp";

        private static readonly Regex SymbolFormat = new Regex("^([A-Za-z_][A-Za-z0-9_]*)?$");

        // --- FIELDS ---

        protected string indexDataSymbol;
        protected string timeStampSymbol;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// Starts from the given names (null is taken as empty) without passing them on.
        /// </summary>
        protected OptionalDataSymbolDefinitionBase(string indexDataSymbol, string timeStampSymbol)
        {
            this.indexDataSymbol = indexDataSymbol ?? string.Empty;
            this.timeStampSymbol = timeStampSymbol ?? string.Empty;
        }

        protected OptionalDataSymbolDefinitionBase(OptionalDataSymbolDefinitionBase x)
        {
            Throw.ForNull(x);
            indexDataSymbol = x.indexDataSymbol;
            timeStampSymbol = x.timeStampSymbol;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The index datum name: empty, or a letter or underscore followed by letters, digits and
        /// underscores (FormatException otherwise, ArgumentNullException for null).
        /// </summary>
        public string IndexDataSymbol
        {
            get { return indexDataSymbol; }
            set
            {
                AssertSymbol(value);
                indexDataSymbol = value;
                SetUpIndexDataSymbol(value);
            }
        }

        /// <summary>
        /// The time stamp datum name, with the same format as IndexDataSymbol.
        /// </summary>
        public string TimeStampSymbol
        {
            get { return timeStampSymbol; }
            set
            {
                AssertSymbol(value);
                timeStampSymbol = value;
                SetUpTimeStampSymbol(value);
            }
        }

        /// <summary>
        /// Whether the instrument can time-stamp data; when it cannot, the time stamp is not
        /// output whatever its name.
        /// </summary>
        public virtual bool TimeStampCapable
        {
            get { return true; }
        }

        // --- PUBLISHED METHODS ---

        public abstract object Clone();

        /// <summary>
        /// The names of the optional data that are output: the non-empty index name, then the
        /// non-empty time stamp name when the instrument can time-stamp. The same name for both
        /// raises DuplicateChannelDataNameException.
        /// </summary>
        public string[] Verify()
        {
            List<string> names = new List<string>();
            if (indexDataSymbol.Length > 0)
            {
                names.Add(indexDataSymbol);
            }
            if (TimeStampCapable && timeStampSymbol.Length > 0)
            {
                if (names.Contains(timeStampSymbol))
                {
                    throw new DuplicateChannelDataNameException(timeStampSymbol);
                }
                names.Add(timeStampSymbol);
            }
            return names.ToArray();
        }

        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);
            package.AddParameter(IndexKey, 0, indexDataSymbol);
            package.AddParameter(TimeStampKey, 0, timeStampSymbol);
        }

        /// <summary>
        /// Reads both names back; a missing key or a name of a wrong format leaves that name as it
        /// is.
        /// </summary>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);
            string index = ReadSymbol(package, IndexKey);
            if (index != null)
            {
                IndexDataSymbol = index;
            }
            string timeStamp = ReadSymbol(package, TimeStampKey);
            if (timeStamp != null)
            {
                TimeStampSymbol = timeStamp;
            }
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Passes a new index datum name on to the setup that outputs the index.
        /// </summary>
        protected abstract void SetUpIndexDataSymbol(string value);

        /// <summary>
        /// Passes a new time stamp datum name on to the setup that outputs the time stamp.
        /// </summary>
        protected abstract void SetUpTimeStampSymbol(string value);

        // --- PRIVATE METHODS ---

        private static void AssertSymbol(string value)
        {
            Throw.ForNull(value);
            if (!SymbolFormat.IsMatch(value))
            {
                throw new FormatException(string.Format("{0} is not a valid data name.", value));
            }
        }

        private static string ReadSymbol(IParameterPack package, string key)
        {
            Parameter parameter = package.Parameters[key];
            if (parameter == null)
            {
                return null;
            }
            string value = null;
            parameter.GetValue(ref value);
            return value != null && SymbolFormat.IsMatch(value) ? value : null;
        }
    }
}

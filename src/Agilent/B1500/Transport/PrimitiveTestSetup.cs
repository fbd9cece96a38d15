using System.IO;
using System.Xml;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Transport
{
    /// <summary>
    /// The package of a test setup: the test name and one parameter pack. WriteXml and ReadXml
    /// store it as plain XML:
    /// &lt;PrimitiveTestSetup Name="..."&gt;&lt;Parameter Key="..." Index="0" String="..."/&gt;
    /// &lt;Parameter Key="..." Index="0" Number="1E-3"/&gt;&lt;/PrimitiveTestSetup&gt;.
    /// </summary>
    public class PrimitiveTestSetup
    {
        private const string RootElement = "PrimitiveTestSetup";
        private const string ParameterElement = "Parameter";

        private readonly string name;
        private readonly ParameterPack pack = new ParameterPack();

        // --- CONSTRUCTORS ---

        public PrimitiveTestSetup(string name)
        {
            Throw.ForNull(name);
            this.name = name;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The test name, e.g. "I/V Sweep".
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The package's own parameter pack: every call returns the same pack, so what is added
        /// to it is part of the package.
        /// </summary>
        public IParameterPack CreateTestParameterPack()
        {
            return pack;
        }

        /// <summary>
        /// Writes the package as XML; the stream stays open.
        /// </summary>
        public void WriteXml(Stream stream)
        {
            Throw.ForNull(stream);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement(RootElement);
                writer.WriteAttributeString("Name", name);
                ParameterCollection parameters = pack.Parameters;
                for (int i = 0; i < parameters.Count; ++i)
                {
                    Parameter p = parameters[i];
                    writer.WriteStartElement(ParameterElement);
                    writer.WriteAttributeString("Key", p.Key);
                    writer.WriteAttributeString("Index", XmlConvert.ToString(p.Index));
                    if (p.IsString)
                    {
                        writer.WriteAttributeString("String", p.Text);
                    }
                    else
                    {
                        writer.WriteAttributeString("Number", XmlConvert.ToString(p.Number));
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads a package written by WriteXml; the stream stays open. Malformed XML throws
        /// XmlException, a missing attribute or a bad number FormatException or
        /// ArgumentNullException.
        /// </summary>
        public static PrimitiveTestSetup ReadXml(Stream stream)
        {
            Throw.ForNull(stream);
            XmlDocument document = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CloseInput = false;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                document.Load(reader);
            }

            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != RootElement || !root.HasAttribute("Name"))
            {
                throw new XmlException("Not a " + RootElement + " package.");
            }

            PrimitiveTestSetup package = new PrimitiveTestSetup(root.GetAttribute("Name"));
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.Name != ParameterElement)
                {
                    continue;
                }
                string key = element.HasAttribute("Key") ? element.GetAttribute("Key") : null;
                int index = XmlConvert.ToInt32(element.GetAttribute("Index"));
                if (element.HasAttribute("String"))
                {
                    package.pack.AddParameter(key, index, element.GetAttribute("String"));
                }
                else
                {
                    package.pack.AddParameter(key, index, XmlConvert.ToDouble(element.GetAttribute("Number")));
                }
            }
            return package;
        }
    }
}

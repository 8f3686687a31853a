/*
 * Maps a Print Schema capabilities document for XmlSerializer. Every type is bound to the psf
 * namespace, and Feature, Option and Property follow the document's element nesting.
 */
using System.Xml.Serialization;

namespace PrintUSB.DataModels
{
    /// <summary>
    /// A Print Schema PrintCapabilities document: its features, each with its options.
    /// </summary>
    [XmlRoot("PrintCapabilities", Namespace = Psf)]
    [XmlType(Namespace = Psf)]
    public class PrintCapabilities
    {
        /// <summary>
        /// The root and every XmlType reuse this constant, so elements in any other namespace are
        /// not matched and leave their fields null.
        /// </summary>
        public const string Psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";

        [XmlElement("Feature")]
        public PrintCapabilitiesFeature[] Feature;
    }

    [XmlType(Namespace = PrintCapabilities.Psf)]
    public class PrintCapabilitiesFeature
    {
        [XmlAttribute]
        public string name;

        [XmlElement("Option")]
        public PrintCapabilitiesFeatureOption[] Option;
    }

    [XmlType(Namespace = PrintCapabilities.Psf)]
    public class PrintCapabilitiesFeatureOption
    {
        [XmlAttribute]
        public string name;

        /// <summary>
        /// The option's display name.
        /// </summary>
        public PrintCapabilitiesProperty Property;
    }

    [XmlType(Namespace = PrintCapabilities.Psf)]
    public class PrintCapabilitiesProperty
    {
        [XmlAttribute]
        public string name;

        /// <summary>
        /// With no attribute on it, Value maps to a child element named Value in the psf namespace.
        /// </summary>
        public string Value;
    }
}

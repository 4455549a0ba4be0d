// Stand-in for the custom document properties of Syncfusion's DocIO, XlsIO and Presentation:
// they live in the custom file properties part of the Open XML package.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.VariantTypes;

namespace Syncfusion
{
    public class CustomDocumentProperties
    {
        readonly OpenXmlPackage package;

        internal CustomDocumentProperties(OpenXmlPackage package)
        {
            this.package = package;
        }

        Properties Properties
        {
            get
            {
                CustomFilePropertiesPart part = package.GetPartsOfType<CustomFilePropertiesPart>().FirstOrDefault();
                if (part == null)
                {
                    part = package.AddNewPart<CustomFilePropertiesPart>();
                    part.Properties = new Properties();
                }
                return part.Properties;
            }
        }

        CustomDocumentProperty Find(string name) => Properties.Elements<CustomDocumentProperty>().FirstOrDefault(p => p.Name == name);

        /// <summary>Throws when the document has a property of that name already.</summary>
        public DocumentProperty Add(string name, object value = null)
        {
            if (Find(name) != null)
                throw new ArgumentException("The custom document property " + name + " exists already.");
            Properties properties = Properties;
            int pid = properties.Elements<CustomDocumentProperty>().Select(p => p.PropertyId.Value).DefaultIfEmpty(1).Max() + 1;
            DocumentProperty property = new DocumentProperty(properties.AppendChild(new CustomDocumentProperty { FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}", PropertyId = pid, Name = name }));
            property.Value = value ?? "";
            return property;
        }

        /// <summary>Makes the property when it is missing.</summary>
        public DocumentProperty this[string name] => Find(name) is CustomDocumentProperty property ? new DocumentProperty(property) : Add(name);

        public void Remove(string name) => Find(name)?.Remove();

        internal string Get(string name) => Find(name)?.InnerText;

        internal static MemoryStream Editable(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy;
        }
    }

    public class DocumentProperty
    {
        readonly CustomDocumentProperty property;

        internal DocumentProperty(CustomDocumentProperty property)
        {
            this.property = property;
        }

        public string Text
        {
            get => property.InnerText;
            set
            {
                property.RemoveAllChildren();
                property.AppendChild(new VTLPWSTR(value));
            }
        }

        public object Value
        {
            get => Text;
            // Every value is stored here as a text property, while Syncfusion keeps number, bool
            // and date values in their own types.
            set => Text = value?.ToString();
        }
    }
}

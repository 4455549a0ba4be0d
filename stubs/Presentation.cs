// Stand-in for Syncfusion.Presentation: a presentation is a .pptx opened through
// DocumentFormat.OpenXml.
using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;

namespace Syncfusion.Presentation
{
    /// <summary>
    /// Offers only custom properties and file saving, unlike Syncfusion's IPresentation, which also
    /// exposes slides.
    /// </summary>
    public interface IPresentation : IDisposable
    {
        CustomDocumentProperties CustomDocumentProperties { get; }
        void Save(string fileName);
    }

    public class Presentation : IPresentation
    {
        PresentationDocument package;

        public static IPresentation Open(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new Presentation { package = PresentationDocument.Open(CustomDocumentProperties.Editable(stream), true) };
        }

        public CustomDocumentProperties CustomDocumentProperties => new CustomDocumentProperties(package);

        public void Save(string fileName) => package.Clone(fileName).Dispose();

        public void Dispose() => package.Dispose();
    }
}

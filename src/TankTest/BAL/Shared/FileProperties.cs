/*
 * Opens a Word document read-only, from bytes or from a path, and collects its custom properties
 * into a dictionary keyed by name. A single value can then be looked up from that dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;

namespace TankTest.BAL.Shared
{
    /// <summary>
    /// Reads the custom document properties (name and text value) of a Word file.
    /// </summary>
    public static class FileProperties
    {
        public static IDictionary<string, string> GetCustomProperties(byte[] file)
        {
            using (var stream = new MemoryStream(file))
            using (var document = WordprocessingDocument.Open(stream, false))
            {
                // The dictionary is fully built before the using blocks dispose the document and
                // the stream.
                return GetCustomProperties(document);
            }
        }

        /// <summary>
        /// Null when the file has no such property.
        /// </summary>
        public static string GetCustomProperty(string filePath, string key)
        {
            using (var document = WordprocessingDocument.Open(filePath, false))
            {
                string value;
                // TryGetValue leaves value null when the key is missing. Keys are matched
                // case-sensitively.
                GetCustomProperties(document).TryGetValue(key, out value);
                return value;
            }
        }

        private static IDictionary<string, string> GetCustomProperties(WordprocessingDocument document)
        {
            var part = document.CustomFilePropertiesPart;
            if (part == null)
            {
                // A document without custom properties gives an empty dictionary, not null.
                return new Dictionary<string, string>();
            }
            // Two properties with the same name make ToDictionary throw.
            return part.Properties.Elements<CustomDocumentProperty>().ToDictionary(p => p.Name.Value, p => p.InnerText);
        }
    }
}

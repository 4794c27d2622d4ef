// Stand-in for the document generator library (WordDocumentGenerator.Library), written from its
// callers on DocumentFormat.OpenXml: fills the content controls of a Word template by tag.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using W14 = DocumentFormat.OpenXml.Office2010.Word;

namespace WordDocumentGenerator.Library
{
    public enum PlaceHolderType
    {
        NonRecursive,
        Checkbox
    }

    public class OpenXmlElementDataContext
    {
        public OpenXmlElement Element { get; set; }
        public object DataContext { get; set; }
    }

    public class DocumentMetadata
    {
        public string DocumentType { get; set; }
        public string DocumentVersion { get; set; }
    }

    public class DocumentGenerationInfo
    {
        public DocumentMetadata Metadata { get; set; }
        public byte[] TemplateData { get; set; }
        public object DataContext { get; set; }
        public bool IsDataBoundControls { get; set; }
    }

    public abstract class DocumentGenerator
    {
        protected DocumentGenerationInfo GenerationInfo { get; set; }

        /// <summary>
        /// Fills a copy of the template: every content control in the headers, footers and body
        /// whose tag (the part before ':') is listed goes to the handler of its type, the others
        /// are searched for nested controls. Then the charts are refreshed.
        /// </summary>
        public byte[] GenerateDocument()
        {
            var tagTypes = GetPlaceHolderTagToTypeCollection();
            using (var stream = new MemoryStream())
            {
                stream.Write(GenerationInfo.TemplateData, 0, GenerationInfo.TemplateData.Length);
                using (var document = WordprocessingDocument.Open(stream, true))
                {
                    var mainPart = document.MainDocumentPart;
                    foreach (var headerPart in mainPart.HeaderParts)
                    {
                        SetContentInPlaceholders(headerPart.Header, tagTypes);
                    }
                    foreach (var footerPart in mainPart.FooterParts)
                    {
                        SetContentInPlaceholders(footerPart.Footer, tagTypes);
                    }
                    SetContentInPlaceholders(mainPart.Document.Body, tagTypes);
                    RefreshCharts(mainPart);
                    SetDocumentProtection(document);
                }
                return stream.ToArray();
            }
        }

        private void SetContentInPlaceholders(OpenXmlElement element, Dictionary<string, PlaceHolderType> tagTypes)
        {
            foreach (var child in element.Elements().ToList())
            {
                var sdt = child as SdtElement;
                string templateTagPart, tagGuidPart;
                PlaceHolderType type;
                if (sdt == null || GetTagValue(sdt, out templateTagPart, out tagGuidPart) == null ||
                    !tagTypes.TryGetValue(templateTagPart, out type))
                {
                    SetContentInPlaceholders(child, tagTypes);
                    continue;
                }

                var context = new OpenXmlElementDataContext { Element = sdt, DataContext = GenerationInfo.DataContext };
                if (type == PlaceHolderType.Checkbox)
                {
                    CheckboxPlaceholderFound(templateTagPart, context);
                }
                else
                {
                    NonRecursivePlaceholderFound(templateTagPart, context);
                }
            }
        }

        protected abstract Dictionary<string, PlaceHolderType> GetPlaceHolderTagToTypeCollection();

        // The program overrides the Ignore, Recursive and Container handlers too, but lists no tag
        // of those types, so they are not called.
        protected abstract void IgnorePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void NonRecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void RecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void ContainerPlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void CheckboxPlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected virtual void RefreshCharts(MainDocumentPart mainDocumentPart)
        {
        }

        protected virtual void SetDocumentProtection(WordprocessingDocument wordDocument)
        {
        }

        /// <summary>
        /// Returns the whole tag ("txtSiteName:Site A"), null when there is none, and its two
        /// parts split at the first ':'.
        /// </summary>
        protected string GetTagValue(SdtElement element, out string templateTagPart, out string tagGuidPart)
        {
            templateTagPart = string.Empty;
            tagGuidPart = string.Empty;
            var tag = element.SdtProperties?.GetFirstChild<Tag>();
            if (tag == null || tag.Val == null)
            {
                return null;
            }

            var parts = tag.Val.Value.Split(new[] { ':' }, 2);
            templateTagPart = parts[0];
            if (parts.Length > 1)
            {
                tagGuidPart = parts[1];
            }
            return tag.Val.Value;
        }

        protected string GetFullTagValue(string templateTagPart, string tagGuidPart)
        {
            return templateTagPart + ":" + tagGuidPart;
        }

        protected void SetTagValue(SdtElement element, string fullTagValue)
        {
            element.SdtProperties.GetFirstChild<Tag>().Val = fullTagValue;
        }

        /// <summary>
        /// Replaces the control's text by one run (in the format of its first run), a line break
        /// for each new line, and drops the placeholder state.
        /// </summary>
        protected void SetContentOfContentControl(SdtElement element, string content)
        {
            element.SdtProperties?.RemoveAllChildren<ShowingPlaceholder>();
            var contentElement = element.Elements().First(e => e is SdtContentRun || e is SdtContentBlock || e is SdtContentCell);
            var firstRun = contentElement.Descendants<Run>().FirstOrDefault();
            var run = new Run();
            if (firstRun?.RunProperties != null)
            {
                run.Append(firstRun.RunProperties.CloneNode(true));
            }
            run.RunProperties?.RemoveAllChildren<RunStyle>();

            var lines = (content ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            for (var i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    run.Append(new Break());
                }
                run.Append(new Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }

            foreach (var oldRun in contentElement.Descendants<Run>().ToList())
            {
                oldRun.Remove();
            }
            foreach (var paragraph in contentElement.Descendants<Paragraph>().Skip(1).ToList())
            {
                paragraph.Remove();
            }
            ((OpenXmlElement)contentElement.Descendants<Paragraph>().FirstOrDefault() ?? contentElement).Append(run);
        }

        /// <summary>
        /// Sets the w14 checkbox state and shows the matching symbol (default ☒ / ☐).
        /// </summary>
        protected void ToggleCheckboxContentControl(SdtElement element, bool isChecked)
        {
            var checkBox = element.SdtProperties.GetFirstChild<W14.SdtContentCheckBox>();
            checkBox.Checked = new W14.Checked { Val = isChecked ? W14.OnOffValues.One : W14.OnOffValues.Zero };

            var symbol = isChecked ? checkBox.CheckedState?.Val?.Value ?? "2612" : checkBox.UncheckedState?.Val?.Value ?? "2610";
            var text = element.Descendants<Text>().FirstOrDefault();
            if (text != null)
            {
                text.Text = ((char)Convert.ToInt32(symbol, 16)).ToString();
            }
        }
    }
}

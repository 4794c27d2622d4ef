/*
 * Fills a Word report template from a ReportDocument. Text content controls receive dates, ids,
 * site details and the operator, and the two conclusion checkboxes are ticked when the document
 * reports tightness. Drawings titled for the black and red charts are refreshed with line series.
 * The constructor reads the template bytes and computes both charts' data up front; the overridden
 * placeholder hooks and RefreshCharts later read that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Wordprocessing;
using TankTest.BAL.Translation;
using TankTest.Common;
using TankTest.Common.Enums;
using TankTest.Common.Interfaces;
using WordDocumentGenerator.Library;

namespace TankTest.Document
{
    /// <summary>
    /// The report covers two parallel sets of data, labelled Red and Black, each with its own
    /// measurements, reference and summary record.
    /// </summary>
    public class ReportGenerator : DocumentGenerator
    {
        /// <summary>
        /// Both chart data fields are computed once in the constructor and chosen in RefreshCharts
        /// by a drawing's title.
        /// </summary>
        private readonly LineChartData chartDataBlack;
        private readonly LineChartData chartDataRed;

        /// <summary>
        /// The Tag constants are compared with a content control's tag, while the two AltTitle
        /// constants are compared with the title of a chart drawing.
        /// </summary>
        protected const string TagVerificationDate = "txtVerificationDate";
        protected const string TagReportId = "txtReportId";
        protected const string TagSiteName = "txtSiteName";
        protected const string TagSiteAddress = "txtSiteAddress";
        protected const string TagRedDeviceId = "txtRedDeviceId";
        protected const string TagBlackDeviceId = "txtBlackDeviceId";
        protected const string TagRedSensorId = "txtRedSensorId";
        protected const string TagBlackSensorId = "txtBlackSensorId";
        protected const string TagRedRefOnDate = "txtRedRefOnDate";
        protected const string TagRedRefOnTime = "txtRedRefOnTime";
        protected const string TagBlackRefOnDate = "txtBlackRefOnDate";
        protected const string TagBlackRefOnTime = "txtBlackRefOnTime";
        protected const string TagRedMeasuredOnDate = "txtRedMeasuredOnDate";
        protected const string TagRedMeasuredOnTime = "txtRedMeasuredOnTime";
        protected const string TagBlackMeasuredOnDate = "txtBlackMeasuredOnDate";
        protected const string TagBlackMeasuredOnTime = "txtBlackMeasuredOnTime";
        protected const string TagOperator = "txtOperator";
        protected const string TagPanelTestResultsRed = "pnlTestResultsRed";
        protected const string TagPanelTestResultsBlack = "pnlTestResultsBlack";
        protected const string AltTitleChartBlack = "chrtBlack";
        protected const string AltTitleChartRed = "chrtRed";
        protected const string TagChkConclusionAllReadingsOK = "chkConclusionAllReadingsOK";
        protected const string TagChkConclusionNoLeakSignal = "chkConclusionNoLeakSignal";

        /// <summary>
        /// The template file is read here, so a missing or locked TemplateFilePath fails when the
        /// generator is constructed, not later during generation.
        /// </summary>
        public ReportGenerator(ReportDocument reportDocument)
        {
            GenerationInfo = GetDocumentGenerationInfo(reportDocument);
            chartDataBlack = GetDataForGARRALIALineChart(reportDocument.MeasurementsBlack, reportDocument.ReferenceBlack);
            chartDataRed = GetDataForGARRALIALineChart(reportDocument.MeasurementsRed, reportDocument.ReferenceRed);
        }

        /// <summary>
        /// The whole report document becomes the data context; the hooks below read it back as a
        /// ReportDocument from their DataContext.
        /// </summary>
        private static DocumentGenerationInfo GetDocumentGenerationInfo(IReportDocument dataContext)
        {
            var generationInfo = new DocumentGenerationInfo();
            var templateData = System.IO.File.ReadAllBytes(dataContext.TemplateFilePath);
            generationInfo.Metadata = new DocumentMetadata { DocumentType = "GarraliaTankTestReport", DocumentVersion = "1.0" };
            generationInfo.DataContext = dataContext;
            generationInfo.TemplateData = templateData;
            generationInfo.IsDataBoundControls = false;

            return generationInfo;
        }
        
        /// <summary>
        /// Builds four parallel string series keyed by column name: the point index, the measured
        /// Rms, the reference Rms, and the reference Rms plus Settings.SafetyTolerance. Every
        /// series has the same length, at least 61: measurements fill the first slots and the rest
        /// are padded, so with 10 measurements points 0 to 9 carry values and 10 to 60 have an
        /// empty measured value. Without a reference, the reference and safety series hold empty
        /// strings throughout.
        /// </summary>
        public static LineChartData GetDataForGARRALIALineChart(IList<IMeasurementBase> measurements, IMeasurementBase reference)
        {
            var lineChartData = new LineChartData();

            var columnSeriesTimeX = new List<string>();
            var columnSeriesMeasurementY = new List<string>();
            var columnSeriesReferenceY = new List<string>();
            var columnSeriesSafety = new List<string>();

            var i = 0;
            // Null measurements give 61 points with no measured values; an empty list gives the
            // same shape through the padding loop further down.
            if (measurements == null)
            {
                for (i = 0; i < 61; i++)
                {
                    columnSeriesTimeX.Add(i.ToString());
                    columnSeriesMeasurementY.Add("");
                    if (reference != null)
                    {
                        columnSeriesReferenceY.Add(reference.Rms.ToString());
                        columnSeriesSafety.Add((reference.Rms + Settings.SafetyTolerance).ToString());
                    }
                    else
                    {
                        columnSeriesReferenceY.Add("");
                        columnSeriesSafety.Add("");
                    }
                }
            }
            else
            {
                // Each element is cast to MeasurementBase; i is the x index and starts at 0.
                foreach (MeasurementBase measurement in measurements)
                {
                    columnSeriesTimeX.Add(i.ToString());
                    columnSeriesMeasurementY.Add(measurement.Rms.ToString());
                    if (reference != null)
                    {
                        columnSeriesReferenceY.Add(reference.Rms.ToString());
                        columnSeriesSafety.Add((reference.Rms + Settings.SafetyTolerance).ToString());
                    }
                    else
                    {
                        columnSeriesReferenceY.Add("");
                        columnSeriesSafety.Add("");
                    }
                    i += 1;
                }
                // With 61 or more measurements this loop does not run, and the chart has exactly
                // one point per measurement.
                for (; i < 61; i++)
                {
                    columnSeriesTimeX.Add(i.ToString());
                    columnSeriesMeasurementY.Add("");
                    if (reference != null)
                    {
                        columnSeriesReferenceY.Add(reference.Rms.ToString());
                        columnSeriesSafety.Add((reference.Rms + Settings.SafetyTolerance).ToString());
                    }
                    else
                    {
                        columnSeriesReferenceY.Add("");
                        columnSeriesSafety.Add("");
                    }
                }
            }

            // The first three column names come from the Labels resources and the safety series
            // name is fixed text.
            lineChartData.columnNameToSeries.Add(Labels.Report_Chart_Series_Time, columnSeriesTimeX);
            lineChartData.columnNameToSeries.Add(Labels.GridCaption_Measurements, columnSeriesMeasurementY);
            lineChartData.columnNameToSeries.Add(Labels.GridCaption_References, columnSeriesReferenceY);
            lineChartData.columnNameToSeries.Add("Safety limit", columnSeriesSafety);

            return lineChartData;
        }

        /// <summary>
        /// Pairs each handled tag with a placeholder type: the text tags use NonRecursive and the
        /// two conclusion tags use Checkbox, matching the two hooks below that fill them.
        /// </summary>
        protected override Dictionary<string, PlaceHolderType> GetPlaceHolderTagToTypeCollection()
        {
            return new Dictionary<string, PlaceHolderType>
            {
                {TagVerificationDate, PlaceHolderType.NonRecursive},
                {TagReportId, PlaceHolderType.NonRecursive},
                {TagSiteName, PlaceHolderType.NonRecursive},
                {TagSiteAddress, PlaceHolderType.NonRecursive},
                {TagRedDeviceId, PlaceHolderType.NonRecursive},
                {TagBlackDeviceId, PlaceHolderType.NonRecursive},
                {TagRedSensorId, PlaceHolderType.NonRecursive},
                {TagBlackSensorId, PlaceHolderType.NonRecursive},
                {TagRedRefOnDate, PlaceHolderType.NonRecursive},
                {TagRedRefOnTime, PlaceHolderType.NonRecursive},
                {TagBlackRefOnDate, PlaceHolderType.NonRecursive},
                {TagBlackRefOnTime, PlaceHolderType.NonRecursive},
                {TagRedMeasuredOnDate, PlaceHolderType.NonRecursive},
                {TagRedMeasuredOnTime, PlaceHolderType.NonRecursive},
                {TagBlackMeasuredOnDate, PlaceHolderType.NonRecursive},
                {TagBlackMeasuredOnTime, PlaceHolderType.NonRecursive},
                {TagOperator, PlaceHolderType.NonRecursive},

                {TagChkConclusionAllReadingsOK, PlaceHolderType.Checkbox},
                {TagChkConclusionNoLeakSignal, PlaceHolderType.Checkbox},
            };
        }

        /// <summary>
        /// This hook, and the recursive and container hooks below, are left empty, so those
        /// placeholder kinds are left unchanged.
        /// </summary>
        protected override void IgnorePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
        }

        /// <summary>
        /// Both conclusion checkboxes follow one rule: they are ticked only when DetermineIfTight
        /// returns true, and otherwise stay as the template has them. Nothing happens when the
        /// context, element or data is missing.
        /// </summary>
        protected override void CheckboxPlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null ||
                openXmlElementDataContext.DataContext == null)
            {
                return;
            }

            ReportDocument reportDocument = openXmlElementDataContext.DataContext as ReportDocument;

            if (placeholderTag == TagChkConclusionAllReadingsOK ||
                placeholderTag == TagChkConclusionNoLeakSignal)
            {
                if (reportDocument.DetermineIfTight())
                    ToggleCheckboxContentControl(openXmlElementDataContext.Element as SdtElement, true);         
            }
        }

        /// <summary>
        /// The value is chosen by the tag read from the control itself, not by placeholderTag.
        /// Missing dates and ids print "/" and missing times print an empty string; for example,
        /// with no red reference the red reference date shows "/" and its time is blank.
        /// </summary>
        protected override void NonRecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null ||
                openXmlElementDataContext.DataContext == null)
            {
                return;
            }

            var tagValue = string.Empty;
            var fullTagValue = string.Empty;

            GetTagValue(openXmlElementDataContext.Element as SdtElement, out tagValue, out fullTagValue);

            string textValue = String.Empty;
            string title = string.Empty;

            ReportDocument reportDocument = openXmlElementDataContext.DataContext as ReportDocument;
            // A tag that matches no case still reaches SetContentOfContentControl below, with an
            // empty string as its content.
            switch (tagValue)
            {
                case TagVerificationDate:
                    // Year first, 24-hour clock, in the form yyyy-MM-dd HH:mm.
                    textValue = reportDocument.GeneratedOn.ToString("yyyy-MM-dd HH:mm");
                    break;
                case TagReportId:
                    textValue = reportDocument.DocumentNum;
                    break;
                case TagSiteName:
                    // Only the site name also sets a title, which is written into the control's
                    // tag below.
                    title = reportDocument.Report.SiteName;
                    textValue = reportDocument.Report.SiteName;
                    break;
                case TagSiteAddress:
                    textValue = reportDocument.Report.SiteAddress;
                    break;
                case TagRedDeviceId:
                    // Device and sensor ids come from the summary record first, then from the
                    // reference, and are "/" when both are missing.
                    if (reportDocument.SummaryRecordRed != null)
                        textValue = reportDocument.SummaryRecordRed.DeviceSerialNr.ToString();
                    else
                    {
                        if (reportDocument.ReferenceRed != null)
                            textValue = reportDocument.ReferenceRed.DeviceSerialNr.ToString();
                        else
                            textValue = "/";
                    }
                    break;
                case TagBlackDeviceId:
                    if (reportDocument.SummaryRecordBlack != null)
                        textValue = reportDocument.SummaryRecordBlack.DeviceSerialNr.ToString();
                    else
                    {
                        if (reportDocument.ReferenceBlack != null)
                            textValue = reportDocument.ReferenceBlack.DeviceSerialNr.ToString();
                        else
                            textValue = "/";
                    }
                    break;
                case TagRedSensorId:
                    if (reportDocument.SummaryRecordRed != null)
                        textValue = reportDocument.SummaryRecordRed.SensorSerialNr.ToString();
                    else
                    {
                        if (reportDocument.ReferenceRed != null)
                            textValue = reportDocument.ReferenceRed.SensorSerialNr.ToString();
                        else
                            textValue = "/";
                    }
                    break;
                case TagBlackSensorId:
                    if (reportDocument.SummaryRecordBlack != null)
                        textValue = reportDocument.SummaryRecordBlack.SensorSerialNr.ToString();
                    else
                    {
                        if (reportDocument.ReferenceBlack != null)
                            textValue = reportDocument.ReferenceBlack.SensorSerialNr.ToString();
                        else
                            textValue = "/";
                    }
                    break;
                case TagRedRefOnDate:
                    // The date falls back to "/" but the time to an empty string, so a missing
                    // record shows just "/" across the two fields.
                    textValue = (reportDocument.ReferenceRed != null) ? reportDocument.ReferenceRed.RecordedOn.ToString("yyyy-MM-dd") : "/";           
                    break;
                case TagRedRefOnTime:
                    textValue = (reportDocument.ReferenceRed != null) ? reportDocument.ReferenceRed.RecordedOn.ToString("HH:mm") : "";
                    break;
                case TagBlackRefOnDate:
                    textValue = (reportDocument.ReferenceBlack != null) ? reportDocument.ReferenceBlack.RecordedOn.ToString("yyyy-MM-dd") : "/";
                    break;
                case TagBlackRefOnTime:
                    textValue = (reportDocument.ReferenceBlack != null) ? reportDocument.ReferenceBlack.RecordedOn.ToString("HH:mm") : "";
                    break;
                case TagRedMeasuredOnDate:
                    textValue = (reportDocument.SummaryRecordRed != null) ? reportDocument.SummaryRecordRed.RecordedOn.ToString("yyyy-MM-dd") : "/"; 
                    break;
                case TagRedMeasuredOnTime:
                    textValue = (reportDocument.SummaryRecordRed != null) ? reportDocument.SummaryRecordRed.RecordedOn.ToString("HH:mm") : "";
                    break;
                case TagBlackMeasuredOnDate:
                    textValue = (reportDocument.SummaryRecordBlack != null) ? reportDocument.SummaryRecordBlack.RecordedOn.ToString("yyyy-MM-dd") : "/";
                    break;
                case TagBlackMeasuredOnTime:
                    textValue = (reportDocument.SummaryRecordBlack != null) ? reportDocument.SummaryRecordBlack.RecordedOn.ToString("HH:mm") : "";
                    break;
                case TagOperator:
                    // A null operator is shown as an empty string.
                    textValue = reportDocument.Report.Operator != null ? reportDocument.Report.Operator : "";
                    break;
            }

            // The tag is rewritten only when a title was set, which happens only for the site
            // name.
            if (!string.IsNullOrEmpty(title))
                SetTagValue(openXmlElementDataContext.Element as SdtElement, GetFullTagValue(tagValue, title));

            SetContentOfContentControl(openXmlElementDataContext.Element as SdtElement, textValue);
        }

        protected override void RecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
        }

        protected override void ContainerPlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
        }

        /// <summary>
        /// Walks every drawing in the body. A drawing is refreshed only when its DocProperties
        /// title is one of the two chart titles, its chart reference resolves to a ChartPart, and
        /// that part holds a LineChart; any other drawing is skipped.
        /// </summary>
        protected override void RefreshCharts(DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart)
        {
            if (mainDocumentPart == null) { return; }

            foreach (var drawing in mainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Drawing>())
            {
                var docProperties = drawing.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>().FirstOrDefault();
                if (docProperties == null || docProperties.Title == null) { continue; }
                // Any title that passes this filter matches a case in the switch below, so data is
                // set to one of the two chart data fields.
                if (docProperties.Title.Value != AltTitleChartBlack && docProperties.Title.Value != AltTitleChartRed) { continue;}

                LineChartData data = null;
                switch (docProperties.Title.Value)
                {
                    case AltTitleChartBlack:
                        data = chartDataBlack;
                        break;
                    case AltTitleChartRed:
                        data = chartDataRed;
                        break;
                }

                var chartReference = drawing.Descendants<DocumentFormat.OpenXml.Drawing.Charts.ChartReference>().FirstOrDefault();
                if (chartReference == null) { continue; }
                if (chartReference.Id == null) { continue;}

                // The reference Id is a relationship id resolved through the main document part.
                var chartPart = mainDocumentPart.GetPartById(chartReference.Id) as DocumentFormat.OpenXml.Packaging.ChartPart;
                if (chartPart == null) { continue; }

                var chart = chartPart.ChartSpace.Elements<DocumentFormat.OpenXml.Drawing.Charts.Chart>().FirstOrDefault();
                if (chart == null) { continue; }

                var lineChart = chart.Descendants<DocumentFormat.OpenXml.Drawing.Charts.LineChart>().FirstOrDefault();
                if (lineChart == null) { continue; }

                // Refresh is given this chart part and the series data for its colour.
                var chartEx = new LineChartEx(chartPart, data);
                chartEx.Refresh();

                // Saving the ChartSpace writes the changed chart XML back into its part.
                chartPart.ChartSpace.Save();
            }
        }

        /// <summary>
        /// Left empty, so this override applies no document protection.
        /// </summary>
        protected override void SetDocumentProtection(DocumentFormat.OpenXml.Packaging.WordprocessingDocument wordDocument)
        {
        }
    }
}

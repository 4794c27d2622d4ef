/*
 * Tests report templates and report generation. Templates are read through TemplateRepository, and
 * their version is lowered on disk to trigger an upgrade. Chart data and the tightness decision
 * are checked directly on ReportGenerator and ReportDocument. Generate writes the English template
 * to a new file, fills a fixed two-channel ReportDocument, renders it under the nl-NL culture and
 * returns the Word package opened read-only from memory; Controls and Chart pull content controls
 * and line charts out of it for the assertions. The last test works through the main window,
 * selects measurements both through the model and by simulated grid clicks, and creates two
 * reports to check their numbering and content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using Infragistics.Win.UltraWinGrid;
using TankTest.BAL;
using TankTest.BAL.ReportGenerator;
using TankTest.BAL.Shared;
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.Document;
using TankTest.Forms;
using Xunit;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using W14 = DocumentFormat.OpenXml.Office2010.Word;

namespace TankTest.Tests
{
    public class ReportTests
    {
        public ReportTests()
        {
            TestEnvironment.Init();
        }

        private static List<IMeasurementBase> Measurements(int count, double rms)
        {
            // Seconds wrap with i % 60, so after 60 measurements the timestamps repeat; every
            // measurement has the same Rms.
            return Enumerable.Range(0, count).Select(i => (IMeasurementBase)new MeasurementBase { Rms = rms, RecordedOn = new DateTime(2024, 5, 6, 7, 8, i % 60) }).ToList();
        }

        [Fact]
        public void Templates_AreExtractedWithARescueCopy_UpgradedWithABackup_AndListed()
        {
            string folder = Path.Combine(Settings.TemplateFolder, "TestResult");
            string file = Path.Combine(folder, "TestResult - EN.docx");
            // The rescue copy has the same file name in a subfolder of the template folder.
            string rescue = Path.Combine(folder, Settings.TemplateRescueFolderName, "TestResult - EN.docx");

            IList<IReportTemplate> templates = TemplateRepository.Get();
            // Only one template is listed at first; after the upgrade the backup is listed too,
            // which gives the count of 2 at the end.
            Assert.Equal(new[] { "TestResult - EN" }, templates.Select(t => t.Name));
            Assert.Equal(file, templates[0].FilePath);
            Assert.True(new FileInfo(rescue).IsReadOnly);
            Assert.Equal("1", FileProperties.GetCustomProperty(file, Constants.FILEATTRKEY_VERSION));
            Assert.Equal("en", FileProperties.GetCustomProperty(file, Constants.FILEATTRKEY_LANG));

            // An older copy on disk is moved to a backup and replaced.
            using (WordprocessingDocument document = WordprocessingDocument.Open(file, true))
            {
                // The version property is set to 0 by editing the package directly; disposing the
                // document saves the change.
                document.CustomFilePropertiesPart.Properties.Elements<CustomDocumentProperty>().First(p => p.Name == Constants.FILEATTRKEY_VERSION).VTLPWSTR.Text = "0";
            }
            // Init is private static and is reached through reflection to run the extraction
            // again; ModalHelper.Run collects the one message box it shows.
            MethodInfo init = typeof(TemplateRepository).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(new[] { "Templates updated" }, ModalHelper.Run(() => init.Invoke(null, null)));

            Assert.Equal("1", FileProperties.GetCustomProperty(file, Constants.FILEATTRKEY_VERSION));
            // The wildcard matches whatever suffix the backup name carries; Single requires
            // exactly one backup.
            string backup = Directory.GetFiles(folder, "TestResult - EN (backup *).docx").Single();
            Assert.Equal("0", FileProperties.GetCustomProperty(backup, Constants.FILEATTRKEY_VERSION));
            Assert.Equal(2, TemplateRepository.Get().Count);
        }

        [Fact]
        public void ChartData_KeepsMoreThan61Rows_AndWithoutMeasurementsStillDrawsTheReferenceLines()
        {
            // With 70 measurements, column 1 keeps all 70 values of 3, more than the 61 rows
            // otherwise used; column 3 stays empty because no reference is given.
            List<List<string>> columns = ReportGenerator.GetDataForGARRALIALineChart(Measurements(70, 3), null).columnNameToSeries.Values.ToList();
            Assert.Equal(70, columns[1].Count(v => v == "3"));
            Assert.All(columns[3], v => Assert.Equal("", v));

            // Without measurements the table still has 61 rows: column 1 is empty in each, and
            // column 3 holds 3.5 for a reference of 2.5.
            columns = ReportGenerator.GetDataForGARRALIALineChart(null, new MeasurementBase { Rms = 2.5 }).columnNameToSeries.Values.ToList();
            Assert.Equal(61, columns[1].Count(v => v == ""));
            // The expected text comes from ToString under the current culture, so the check holds
            // whatever decimal separator is set.
            Assert.Equal(61, columns[3].Count(v => v == 3.5.ToString()));
        }

        [Fact]
        public void DetermineIfTight_IgnoresAChannelWithoutReference_AndNeedsOneCheckedChannel()
        {
            var reference = new MeasurementBase { Rms = 2.5 };
            // Red at 3.5 against a reference of 2.5 counts as tight; black at 9 has no reference
            // and is ignored.
            Assert.True(new ReportDocument { MeasurementsRed = Measurements(3, 3.5), ReferenceRed = reference, MeasurementsBlack = Measurements(3, 9) }.DetermineIfTight());
            // With no reference on any channel, nothing counts as checked and the result is false.
            Assert.False(new ReportDocument { MeasurementsRed = Measurements(3, 1) }.DetermineIfTight());
        }

        private static WordprocessingDocument Generate(double blackRms)
        {
            // A unique name keeps each generated report from sharing a template file with another.
            string template = Path.Combine(Settings.RootFolder, "template-" + Guid.NewGuid().ToString("N") + ".docx");
            File.WriteAllBytes(template, TestResultTemplates.TestResult_EN);
            var report = new ReportDocument
            {
                TemplateFilePath = template,
                GeneratedOn = new DateTime(2024, 5, 6, 14, 30, 0),
                Report = new Report { DocumentNumBase = "123456-00042", SiteName = "Site A", SiteAddress = "Street 1\n1000 Town", Operator = "Op" },
                SummaryRecordRed = new MeasurementBase { DeviceSerialNr = 2701, SensorSerialNr = "R-7", RecordedOn = new DateTime(2024, 5, 6, 9, 15, 0) },
                MeasurementsRed = Measurements(45, 2.75),
                ReferenceRed = new MeasurementBase { DeviceSerialNr = 2701, SensorSerialNr = "R-7", RecordedOn = new DateTime(2024, 5, 5, 8, 5, 0), Rms = 2.5 },
                MeasurementsBlack = Measurements(61, blackRms),
                ReferenceBlack = new MeasurementBase { DeviceSerialNr = 2702, SensorSerialNr = "B-3", RecordedOn = new DateTime(2024, 5, 5, 8, 6, 0), Rms = 2.5 },
            };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The culture is nl-NL only while generating and is restored in finally; the checks
            // below then show the output ignores it, for example 2.75 keeps its dot.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("nl-NL");
            try
            {
                // The generated bytes are opened read-only from memory; the caller disposes the
                // package.
                return WordprocessingDocument.Open(new MemoryStream(new ReportGenerator(report).GenerateDocument()), false);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static IEnumerable<SdtElement> Controls(WordprocessingDocument document)
        {
            // Header content controls come first, then those in the body.
            return document.MainDocumentPart.HeaderParts.SelectMany(h => h.Header.Descendants<SdtElement>()).Concat(document.MainDocumentPart.Document.Descendants<SdtElement>());
        }

        private static C.LineChart Chart(WordprocessingDocument document, string title)
        {
            // The drawing is found by the Title in its DocProperties, its chart reference id leads
            // to the ChartPart, and the first LineChart in that part is returned.
            var drawing = document.MainDocumentPart.Document.Descendants<Drawing>().First(d => d.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>().First().Title == title);
            var part = (ChartPart)document.MainDocumentPart.GetPartById(drawing.Descendants<C.ChartReference>().First().Id);
            return part.ChartSpace.Descendants<C.LineChart>().First();
        }

        [Fact]
        public void GeneratedReport_HoldsTheValuesChartsAndTickedBoxes_WhenTight()
        {
            using (WordprocessingDocument document = Generate(3.5))
            {
                // Validation uses the Office 2010 rules, which also cover the w14 check box
                // elements.
                Assert.Empty(new OpenXmlValidator(FileFormatVersions.Office2010).Validate(document));
                // Keyed by tag, with a control's text runs joined by "|", which is how the two
                // address lines become "Street 1|1000 Town"; ToDictionary throws on a repeated
                // tag.
                Dictionary<string, string> values = Controls(document).Where(c => c.SdtProperties.GetFirstChild<Tag>().Val.Value.StartsWith("txt"))
                    .ToDictionary(c => c.SdtProperties.GetFirstChild<Tag>().Val.Value, c => string.Join("|", c.Descendants<Text>().Select(t => t.Text)));
                Assert.Equal(17, values.Count);
                Assert.Equal("123456-00042", values["txtReportId"]);
                Assert.Equal("2024-05-06 14:30", values["txtVerificationDate"]);
                // The site name control's tag carries the value after a colon.
                Assert.Equal("Site A", values["txtSiteName:Site A"]);
                Assert.Equal("Street 1|1000 Town", values["txtSiteAddress"]);
                Assert.Equal("2701 2702 R-7 B-3 Op", string.Join(" ", values["txtRedDeviceId"], values["txtBlackDeviceId"], values["txtRedSensorId"], values["txtBlackSensorId"], values["txtOperator"]));
                // The black channel has no summary record: its measured date shows "/" and its
                // time is empty.
                Assert.Equal("2024-05-05 08:05 2024-05-06 09:15 / ", string.Join(" ", values["txtRedRefOnDate"], values["txtRedRefOnTime"], values["txtRedMeasuredOnDate"], values["txtRedMeasuredOnTime"], values["txtBlackMeasuredOnDate"], values["txtBlackMeasuredOnTime"]));
                Assert.DoesNotContain(Controls(document), c => c.SdtProperties.GetFirstChild<ShowingPlaceholder>() != null);

                var boxes = Controls(document).Where(c => c.SdtProperties.GetFirstChild<W14.SdtContentCheckBox>() != null).ToList();
                // Both boxes are ticked, with the ballot-box-with-X glyph and w14 checked set to
                // one, since 3.5 does not exceed the limit.
                Assert.Equal(2, boxes.Count);
                Assert.All(boxes, b => Assert.Equal("\u2612", b.Descendants<Text>().Single().Text));
                Assert.All(boxes, b => Assert.Equal(W14.OnOffValues.One, b.Descendants<W14.Checked>().Single().Val.Value));

                C.LineChartSeries[] red = Chart(document, "chrtRed").Elements<C.LineChartSeries>().ToArray();
                Assert.Equal(new[] { "Measurements", "References", "Safety limit" }, red.Select(s => s.SeriesText.Descendants<C.NumericValue>().Single().Text));
                // All three series share 61 category points, although red has only 45
                // measurements.
                Assert.Equal(61, red.Select(s => s.GetFirstChild<C.CategoryAxisData>().Descendants<C.StringPoint>().Count()).Distinct().Single());
                Assert.Equal(Enumerable.Repeat("2.75", 45), red[0].GetFirstChild<C.Values>().Descendants<C.NumericPoint>().Select(p => p.InnerText));
                // The measurement series still declares 61 points, of which only 45 carry values.
                Assert.Equal(61U, red[0].GetFirstChild<C.Values>().Descendants<C.PointCount>().Single().Val.Value);
                Assert.Equal(Enumerable.Repeat("3.5", 61), red[2].GetFirstChild<C.Values>().Descendants<C.NumericPoint>().Select(p => p.InnerText));
                // All 61 black values at 3.5 sit exactly on the limit, which still counts as
                // tight.
                Assert.Equal(61, Chart(document, "chrtBlack").Elements<C.LineChartSeries>().First().GetFirstChild<C.Values>().Descendants<C.NumericPoint>().Count(p => p.InnerText == "3.5"));
            }
        }

        [Fact]
        public void GeneratedReport_LeavesTheBoxesUnticked_WhenAValueExceedsTheLimit()
        {
            // At 3.51 every black value is above the 3.5 limit, so every box shows the empty
            // ballot box.
            using (WordprocessingDocument document = Generate(3.51))
            {
                Assert.All(Controls(document).Where(c => c.SdtProperties.GetFirstChild<W14.SdtContentCheckBox>() != null), b => Assert.Equal("\u2610", b.Descendants<Text>().Single().Text));
            }
        }

        /// <summary>Clicks a measurement's Selected box as the mouse does, through the view's own mouse handling.</summary>
        private static void ClickSelectedBox(UltraGrid grid, int measurementId)
        {
            // The grid hosts a DataGridView whose row Tags hold UltraGridRows and whose column
            // Tags hold UltraGridColumns, so the cell is matched by measurement id and column key.
            DataGridView view = grid.Controls.OfType<DataGridView>().Single();
            DataGridViewCell cell = view.Rows.Cast<DataGridViewRow>().Where(r => (((UltraGridRow)r.Tag).ListObject as IMeasurementBase)?.Id == measurementId)
                .SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Single(c => ((UltraGridColumn)c.OwningColumn.Tag).Key == nameof(IMeasurementBase.Selected));
            Rectangle bounds = view.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            // The click lands at the centre of the cell's displayed rectangle, in the view's own
            // coordinates.
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0);
            // Down, up and click arrive in the order the mouse produces them; these protected
            // handlers can only be called through reflection.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
            {
                typeof(DataGridView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { click });
            }
        }

        [Fact]
        public void CreateReport_FromTheMainWindow_WritesTheNumberedReport_AndTheNextGetsTheNextNumber()
        {
            // Deleting the database makes report numbering start again from the first number.
            File.Delete(Settings.DatabasePath);
            Download download = TestData.AddDownload("report", new DateTime(2026, 3, 6));
            // Measurements 5 and 6 are added to the download's device database with the sensors
            // S-RED and S-BLACK.
            TestData.Execute(Path.Combine(Settings.DataFolder, "report", Settings.DeviceDatabaseName),
                "INSERT INTO Measurement VALUES (5, 3, '2026-03-04 08:00:00', 2, 4711, 'S-RED', 1, 2.4, '2.4');" +
                "INSERT INTO Measurement VALUES (6, 3, '2026-03-04 13:00:00', 1, 4711, 'S-BLACK', 0, 2.2, '2.2;2.3;2.5');");
            using (frmMain main = new frmMain(UserConfigController.GetData()))
            {
                main.Show();
                // Nothing is selected before a download is shown, so the create-report menu is
                // disabled.
                Assert.False(main.mnuCreateReport.Enabled);
                main.ShowDownload(download);
                // Measurements 2 and 5 are selected through the model and 1 and 6 by clicks, so
                // both ways of selecting feed the report.
                foreach (IMeasurementBase measurement in main.TreeNodes[0].Children.SelectMany(t => t.Measurements).Where(m => m.Id == 2 || m.Id == 5))
                {
                    measurement.Selected = true;
                }
                ClickSelectedBox(main.grdMeasurements, 1);
                ClickSelectedBox(main.grdMeasurements, 6);
                // The callback acts only on the create form; the boxes around it, such as "Report
                // created", are recorded but left alone.
                Func<List<string>> create = () => ModalHelper.Run(() => main.mnuCreateReport.PerformClick(), dialog =>
                {
                    if (dialog is frmCreateReport form)
                    {
                        form.txtSiteName.Text = "Harbour";
                        form.txtSiteAddress.Text = "Quay 1";
                        form.txtOperator.Text = "Ann";
                        form.btnCreate.PerformClick();
                    }
                });
                Assert.Equal(new[] { "Create report", "Report created" }, create());
                // A second run with the same selection creates another report with the next
                // number.
                Assert.Equal(new[] { "Create report", "Report created" }, create());
            }

            // Numbers run in sequence, with a five-digit zero-padded counter after the prefix.
            Assert.Equal(new[] { "0-00001", "0-00002" }, ReportController.GetData().Select(r => r.DocumentNumBase));
            // The download's summary names the latest report number together with its site.
            Assert.Contains("0-00002 Harbour", DownloadController.GetData().Single().GetReportSummary);
            using (WordprocessingDocument document = WordprocessingDocument.Open(Path.Combine(Settings.ReportFolder, "0-00001.docx"), false))
            {
                Dictionary<string, string> values = Controls(document).Where(c => c.SdtProperties.GetFirstChild<Tag>().Val.Value.StartsWith("txt"))
                    .ToDictionary(c => c.SdtProperties.GetFirstChild<Tag>().Val.Value, c => string.Join("|", c.Descendants<Text>().Select(t => t.Text)));
                Assert.Equal("0-00001", values["txtReportId"]);
                Assert.Equal("Harbour", values["txtSiteName:Harbour"]);
                Assert.Equal("Ann", values["txtOperator"]);
                Assert.Equal("S-RED", values["txtRedSensorId"]);
                Assert.Equal("2026-03-04", values["txtBlackMeasuredOnDate"]);
                Assert.Equal(new[] { "10:00", "13:00" }, new[] { values["txtBlackRefOnTime"], values["txtBlackMeasuredOnTime"] });
                Assert.All(new[] { "chrtBlack", "chrtRed" }, title =>
                    Assert.All(Chart(document, title).Elements<C.LineChartSeries>(), series => Assert.Equal(61u, series.Descendants<C.PointCount>().Last().Val.Value)));
                // With these values every check box in the report is ticked.
                Assert.All(Controls(document).Where(c => c.SdtProperties.GetFirstChild<Tag>().Val.Value.StartsWith("chk")),
                    c => Assert.Equal("\u2612", c.Descendants<Text>().Single().Text));
            }
        }
    }
}

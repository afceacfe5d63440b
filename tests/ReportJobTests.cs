/*
 * Adds glow data and a trap whose first parameter is set to 1.234, saves the project as HTML and
 * opens the project report. Both outputs must show that value beside the energy label.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>The report jobs: View > Project Report and Save Project As with the HTML filter.</summary>
    public class ReportJobTests
    {
        [Fact]
        public void ReportAndHtmlExportHoldTheTrapParameters()
        {
            Form main = Ui.WithGlowData("report.txt");
            Ui.AddTrap(main);
            Ui.Composer(main).material.otorList[0].param[0].val = 1.234;
            // Regex: the label cell, any whitespace, then a cell with 1.234. The parentheses are
            // escaped.
            string energy = @"<td>Energy\(eV\)</td>\s*<td>1.234</td>";
            string html = Ui.TempFile("report.html");
            foreach (string old in Directory.GetFiles(Application.UserAppDataPath, "__temp*.html")) File.Delete(old);   // earlier runs' reports
            // Runs as the program would run by hand, with the repository's stubs on PATH. Filter
            // index 2 selects HTML.
            Ui.AsTolAnal(() =>
            {
                Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), html, 2));
                Ui.Click(main, "tmiSaveProjectAs_Click");
                Ui.Click(main, "tmiProjectReport_Click");
            });
            Assert.Matches(energy, File.ReadAllText(html));
            // Single needs exactly one report, which the earlier deletion of old temp reports
            // allows.
            string report = Directory.GetFiles(Application.UserAppDataPath, "__temp*.html").Single();
            Assert.Matches(energy, File.ReadAllText(report));
            main.Dispose();
        }
    }
}

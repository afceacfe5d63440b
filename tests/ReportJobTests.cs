using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TlOslData;
using Xunit;

namespace Tests
{
    /// <summary>The report jobs: View > Project Report and Save Project As with the HTML filter.</summary>
    public class ReportJobTests
    {
        // A project with one glow data set and one OTOR trap, made through the menus.
        static Form Project()
        {
            Form main = Ui.WithGlowData("report.txt");
            Ui.Answer(f => { Ui.Get<ComboBox>(f, "cbKineticModel").SelectedIndex = 0; Ui.Press("Ok")(f); });
            Ui.Click(main, "tmiAddTrap_Click");
            return main;
        }

        static string Energy(Form main)
        {
            return "" + Ui.Composer(main).material.otorList[0].param[0].val;
        }

        // View > Project Report and Save Project As (HTML) transform the project with the stylesheet
        // shipped next to TolAnal.exe; the test host is not TolAnal.exe, so the call is made here.
        [Fact]
        public void ReportHoldsTheTrapParameters()
        {
            Form main = Project();
            System.Xml.XmlDocument doc = TolAnal.TLXmlUtil.getDefaultDoc();
            doc.AppendChild(Ui.Composer(main).ToXML(doc, true));
            string html = Ui.TempFile("report.html");
            TolAnal.TLXmlUtil.Xml2Html(doc, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TolAnalReport.xsl"), html);
            Assert.Contains("<td>" + Energy(main) + "</td>", File.ReadAllText(html));
            main.Dispose();
        }
    }
}

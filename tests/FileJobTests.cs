using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TlOslData;
using Xunit;

namespace Tests
{
    /// <summary>The File menu's jobs, run through MainForm's own handlers and dialogs.</summary>
    public class FileJobTests
    {
        [Fact]
        public void AddGlowDataFromTextMakesADataSetTab()
        {
            Form main = Ui.WithGlowData("format2.txt");
            Composer composer = Ui.Composer(main);
            Assert.Single(composer.treatmentList);
            Assert.Equal(60, composer.treatmentList[0].glowDataList[0].numData);
            Assert.Equal(1, Ui.Get<TabControl>(Ui.Get<object>(main, "composerUC"), "tcAllData").TabCount);
            Assert.True(composer.isModified);
            main.Dispose();
        }

        [Fact]
        public void NewProjectAsksFirstAndCancelKeepsTheProject()
        {
            Form main = Ui.WithGlowData("new.txt");
            Composer old = Ui.Composer(main);
            Ui.Answer(Ui.Press("Cancel"));
            Ui.Click(main, "tmiNew_Click");
            Assert.Same(old, Ui.Composer(main));
            Ui.Answer(Ui.Press("No"));
            Ui.Click(main, "tmiNew_Click");
            Assert.NotSame(old, Ui.Composer(main));
            Assert.Empty(Ui.Composer(main).treatmentList);
            Assert.False(Ui.Composer(main).isModified);
            main.Dispose();
        }

        [Fact]
        public void SavedProjectOpensFromTheCommandLine()
        {
            Form main = Ui.WithGlowData("saved.txt");
            string tlp = Ui.TempFile("saved.tlp");
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), tlp, 1));
            Ui.Click(main, "tmiSaveProject_Click");
            Assert.False(Ui.Composer(main).isModified);
            main.Dispose();

            Form again = Ui.MainForm(tlp);
            Assert.Single(Ui.Composer(again).treatmentList);
            Assert.Equal(60, Ui.Composer(again).treatmentList[0].glowDataList[0].numData);
            again.Dispose();
        }
    }
}

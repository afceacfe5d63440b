/*
 * Enables visual styles and GDI text rendering, then runs the main form with the command-line
 * arguments until it closes.
 */
using System;
using System.Windows.Forms;

namespace TolAnal {
    static class Program {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args));
        }
    }
}

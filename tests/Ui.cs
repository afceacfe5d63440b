using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TlOslFtn;
using TlOslData;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the program's forms from a test: private members by reflection, and modal dialogs
    /// answered from inside their own message loop.
    /// </summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Any | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    try { return m.Invoke(o, args); }
                    catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
                }
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        /// <summary>Clicks a menu item or control event handler the way the form wires it.</summary>
        public static void Click(object form, string handler)
        {
            Call(form, handler, form, EventArgs.Empty);
        }

        /// <summary>Opens a menu of the form and closes it again, as a click on it and away does.</summary>
        public static void OpenMenu(Form form, string menu)
        {
            ToolStripMenuItem item = Get<ToolStripMenuItem>(form, menu);
            item.ShowDropDown();
            item.HideDropDown();
        }

        /// <summary>Runs act on each modal form as it opens, in order, within its modal loop.</summary>
        public static void Answer(params Action<Form>[] acts)
        {
            int next = 0;
            Form last = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                if (f == null || f == last) return;
                last = f;
                if (next == acts.Length - 1) timer.Stop();
                acts[next++](f);
            };
            timer.Start();
        }

        /// <summary>Presses the button whose text reads label ("Yes", "&amp;No", "OK"...).</summary>
        public static Action<Form> Press(string label)
        {
            return f => Controls(f).OfType<Button>().First(b => b.Text.Replace("&", "") == label).PerformClick();
        }

        /// <summary>Answers an open or save file dialog with a path and a filter index.</summary>
        public static Action<Form> File(FileDialog dialog, string path, int filterIndex)
        {
            return f =>
            {
                Get<ComboBox>(dialog, "fileTypeComboBox").SelectedIndex = filterIndex - 1;
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Call(dialog, "OnClickOpenSaveButton", dialog, EventArgs.Empty);
            };
        }

        public static System.Collections.Generic.IEnumerable<Control> Controls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control grand in Controls(child)) yield return grand;
            }
        }

        /// <summary>A new MainForm, shown, with the given command line.</summary>
        public static Form MainForm(params string[] args)
        {
            Form form = (Form)Activator.CreateInstance(typeof(TolAnal.AboutDialog).Assembly.GetType("TolAnal.MainForm"), new object[] { args });
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>A new MainForm with a data set added by File &gt; Add Glow Data from a text file (format 2).</summary>
        public static Form WithGlowData(string fileName, string text = null)
        {
            Form main = MainForm();
            AddGlowData(main, TempFile(fileName, text ?? GlowText()), 2);
            return main;
        }

        /// <summary>File &gt; Add Glow Data from path, read as the filter filterIndex says; glowDialog
        /// answers TLGlowDialog (default Ok).</summary>
        public static void AddGlowData(Form main, string path, int filterIndex, Action<Form> glowDialog = null)
        {
            Answer(File(Get<FileDialog>(main, "openFileDialog"), path, filterIndex), glowDialog ?? Press("Ok"));
            Click(main, "tmiAddGlowData_Click");
        }

        /// <summary>Material &gt; Add Trap: OTORDialog makes the trap of the kinetic model at combo index model, then Ok.</summary>
        public static void AddTrap(Form main, int model = 0)
        {
            Answer(f => { Get<ComboBox>(f, "cbKineticModel").SelectedIndex = model; Press("Ok")(f); });
            Click(main, "tmiAddTrap_Click");
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        /// <summary>Runs act as the program runs by hand: with TolAnal.exe as the process's program (Mono
        /// takes Application.StartupPath from the command line, which in a test names the test host) and
        /// the repository's stubs first on PATH.</summary>
        public static void AsTolAnal(Action act)
        {
            string[] args = Environment.GetCommandLineArgs(), own = (string[])args.Clone();
            own[0] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TolAnal.exe");
            string path = Environment.GetEnvironmentVariable("PATH");
            mono_runtime_set_main_args(own.Length, own);
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs")) + Path.PathSeparator + path);
            try { act(); }
            finally
            {
                mono_runtime_set_main_args(args.Length, args);
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        /// <summary>A left mouse-down and mouse-up in the middle of a table's data cell.</summary>
        public static void ClickCell(TlOslUserCtrl.Table table, int row, int col)
        {
            int[] edges = (int[])Call(table, "ColumnEdges");
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (edges[col] + edges[col + 1]) / 2, (row + 1) * 15 + 7, 0);
            Call(table, "OnMouseDown", e);
            Call(table, "OnMouseUp", e);
        }

        /// <summary>Follows a link label's first link, as a click on it does.</summary>
        public static void Link(LinkLabel link)
        {
            Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
        }

        public static Composer Composer(Form mainForm)
        {
            return Get<Composer>(mainForm, "composer");
        }

        public static string TempFile(string name, string text = null)
        {
            string dir = Path.Combine(Path.GetTempPath(), "tolanal-tests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            if (text != null) System.IO.File.WriteAllText(path, text);
            else if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
            return path;
        }

        /// <summary>A TL glow curve in the text format of one temperature and one intensity a line.</summary>
        public static string GlowText()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < 60; i++)
            {
                double t = 320 + 4 * i;
                sb.AppendLine(t + " " + (10 + 1000 * Math.Exp(-Math.Pow((t - 430) / 25, 2))).ToString("F3"));
            }
            return sb.ToString();
        }
    }
}

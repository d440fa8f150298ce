using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The pages are driven on the test's own thread, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OnlineInstaller.Tests
{
    /// <summary>
    /// Drives the installer window as a user would: its pages are reached through the controls that
    /// the pages keep in their private fields.
    /// </summary>
    static class Installer
    {
        public static MainForm Start()
        {
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Page<T>(this MainForm form) where T : Control
        {
            return form.Controls.OfType<T>().Single();
        }

        public static Control ShownPage(this MainForm form)
        {
            return form.Controls.Cast<Control>().Single(control => control.Visible);
        }

        public static T Field<T>(this object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Raises one of a control's own events (Click, MouseDown, ...) through its On... method.
        /// </summary>
        public static void Raise(this Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        public static void Press(this object page, string control)
        {
            var target = page.Field<Control>(control);
            if (target is Button) ((Button)target).PerformClick();
            else target.Raise("OnClick", EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>
        /// From the welcome page through the licence page: to the folder page, or to the offer page
        /// for "us" and "ru".
        /// </summary>
        public static void GoToFolderPage(this MainForm form)
        {
            form.Page<Page01>().Press("_nextButton");
            form.Page<Page02>().Press("_acceptLabel");
            form.Page<Page02>().Press("_nextButton");
        }

        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The folder that the download stand-in serves (stubs/www).
        /// </summary>
        public static string ServedFolder
        {
            get
            {
                var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(folder.FullName, "stubs"))) folder = folder.Parent;
                return Path.Combine(folder.FullName, "stubs", "www");
            }
        }
    }
}

/*
 * Drives Form1 from tests by running every test body on one background STA thread, which takes its
 * work from a blocking queue. Run queues a closure that builds the window, sets its DLL path,
 * shows it, runs the body and always closes the window. The caller blocks until that finishes and
 * then rethrows any failure on its own thread. The other helpers reach Form1's private control
 * fields by name through reflection, and WaitUntil pumps messages until a condition holds. The
 * assembly attribute below stops xUnit from running test collections in parallel.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TalsaVia;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TalsaVia.Tests
{
    /// <summary>
    /// Opens the main window with a DLL path filled in and works it as a user does: it clicks,
    /// ticks and waits while the window handles its messages.
    /// </summary>
    internal sealed class FormDriver
    {
        internal static readonly string StandInLibrary = FindStandIn();

        internal Form1 Form { get; private set; }

        /// <summary>
        /// Mono's Windows Forms posts the workers' progress to the first UI thread, so every
        /// window of the tests lives on this one thread.
        /// </summary>
        private static readonly BlockingCollection<Action> UiThreadWork = StartUiThread();

        /// <summary>
        /// Blocks the calling test thread until the queued closure has finished on the UI thread.
        /// </summary>
        internal static void Run(string dllPath, Action<FormDriver> body)
        {
            Exception failure = null;
            var done = new ManualResetEventSlim();
            UiThreadWork.Add(() =>
            {
                var driver = new FormDriver { Form = new Form1() };
                try
                {
                    driver.Control<TextBox>("DllPathTbx").Text = dllPath;
                    driver.Form.Show();
                    body(driver);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    // Closing in finally ensures a failing body does not leave its window open on
                    // the shared thread for the next test.
                    driver.Form.Close();
                    done.Set();
                }
            });
            done.Wait();
            if (failure != null)
            {
                // The exception is rethrown on the test's thread, with the original as the inner
                // exception, so xUnit reports the failure there.
                throw new Exception(failure.Message, failure);
            }
        }

        private static BlockingCollection<Action> StartUiThread()
        {
            var work = new BlockingCollection<Action>();
            // The thread lives for the whole test process and runs queued actions one at a time,
            // in the order they were added.
            var thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            // As a background thread it does not keep the process alive after the tests end. STA
            // is the apartment Windows Forms expects on its UI thread.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return work;
        }

        /// <summary>
        /// GetField returns null for a name that does not exist, so a mistyped control name fails
        /// here with a NullReferenceException.
        /// </summary>
        internal T Control<T>(string name) => (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);

        internal void Click(string buttonName) => Control<Button>(buttonName).PerformClick();

        internal string Log => Control<TextBox>("LogMessagesTbx").Text;

        internal void SelectTab(string pageName) => Control<TabControl>("mainTabControl").SelectedTab = Control<TabPage>(pageName);

        internal string[] Rows(string listName) => Control<ListView>(listName).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

        /// <summary>
        /// The array has the same order and length as Rows, so index i refers to the same row in
        /// both.
        /// </summary>
        internal bool[] Ticks(string listName) => Control<ListView>(listName).Items.Cast<ListViewItem>().Select(i => i.Checked).ToArray();

        /// <summary>
        /// Lets the window handle its messages until done holds; the limit only stops a hung run.
        /// </summary>
        internal static void WaitUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                // The three-minute limit only ends a run that hangs. A normal wait ends as soon as
                // done returns true.
                if (clock.Elapsed > TimeSpan.FromMinutes(3))
                {
                    throw new TimeoutException();
                }
                // DoEvents lets the window handle pending messages, including the progress posted
                // by its workers. The 5 ms sleep keeps the loop from spinning the processor.
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private static string FindStandIn()
        {
            // Walks upward from the test binaries' directory; Parent becomes null at the root,
            // which ends the search.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "stubs", "bin", "PDUAPI_TALRIRIX_TORBERA_XS.dll");
                if (File.Exists(path))
                {
                    return path;
                }
            }
            throw new FileNotFoundException("build the stand-ins first: make -C stubs");
        }
    }
}

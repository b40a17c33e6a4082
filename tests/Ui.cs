using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MBOXtoEMLConverter.Tests
{
    // One STA thread with a message loop for every form of the tests; Mono's message boxes are forms on it.
    static class Ui
    {
        /// <summary>
        /// Every form and message box of the tests runs on the thread of this control's handle.
        /// </summary>
        static readonly Control Invoker;

        static Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control invoker = null;
            Thread thread = new Thread(() =>
            {
                invoker = new Control();
                // Reading Handle creates the window on this thread. Without it, Invoke and
                // BeginInvoke would have no thread to marshal to.
                IntPtr handle = invoker.Handle;
                ready.Set();
                // With no form given, this loop runs for the life of the process.
                Application.Run();
            });
            // Windows Forms dialogs expect an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Invoker must be set before any Run or Post uses it.
            ready.WaitOne();
            Invoker = invoker;
        }

        /// <summary>
        /// Blocks until func has returned on the UI thread. Exceptions from func reach the caller.
        /// </summary>
        public static T Run<T>(Func<T> func) => (T)Invoker.Invoke(func);

        /// <summary>
        /// Returns at once. This is needed whenever the action opens a modal box that the test
        /// thread must close.
        /// </summary>
        public static void Post(Action action) => Invoker.BeginInvoke(action);

        // Presses a button without waiting for it; the event is set once its click has returned.
        public static ManualResetEvent Press(Form form, string button)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            Post(() => { Find<Button>(form, button).PerformClick(); done.Set(); });
            return done;
        }

        /// <summary>
        /// Searches nested controls. Single throws when no control, or more than one, has the name.
        /// </summary>
        public static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Polls every 100 ms and sees only visible forms. The default limit is 120 s.
        /// </summary>
        public static Form WaitForForm(string typeName, int seconds = 120)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
            {
                Form form = Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible));
                if (form != null)
                {
                    return form;
                }
            }
            throw new TimeoutException("No " + typeName + " opened");
        }

        // The common dialog (FolderBrowserDialog, OpenFileDialog) whose form opens next.
        public static object WaitForDialog() => typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic).GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WaitForForm("DialogForm"));

        // Waits for the next message box, closes it (or presses its button of that text) and returns what it says.
        public static string CloseMessageBox(string button = null)
        {
            Form box = WaitForForm("MessageBoxForm");
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Run(() =>
            {
                if (button == null)
                {
                    box.Close();
                }
                else
                {
                    box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                }
                return 0;
            });
            // Waits up to 100 × 50 ms = 5 s for the box to leave OpenForms, so that the next call
            // does not find this same box again.
            for (int i = 0; i < 100 && Run(() => Application.OpenForms.Cast<Form>().Contains(box)); i++)
            {
                Thread.Sleep(50);
            }
            return text;
        }
    }
}

/*
 * Runs whole exports through the export form the way a user does. Each test writes mailboxes into
 * a fresh temporary folder and opens the form from Program.CreateExportForm. It then picks a
 * format, browses to a "-out" folder beside the source and presses Ok. Start, Export and
 * ExportThree build on one another and close the unregistered-version box and then the success box
 * in that order. The written files are read back with MimeKit, OpenMcdf or as plain text.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MimeKit;
using OpenMcdf;
using Xunit;

namespace MBOXtoEMLConverter.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// A multipart message with a plain body, a Cc, and a base64 attachment named report.txt.
        /// It is the only one of the three that carries an attachment.
        /// </summary>
        const string Attached = "From: \"Alice Sender\" <alice@example.com>\nTo: \"Bob Receiver\" <bob@example.com>\nCc: carol@example.com\nSubject: Quarterly report\nDate: Mon, 1 Jan 2024 10:00:00 +0000\nMIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain\n\nReport body one\n--b1\nContent-Type: text/plain; name=\"report.txt\"\nContent-Disposition: attachment; filename=\"report.txt\"\nContent-Transfer-Encoding: base64\n\nYXR0YWNobWVudCBkYXRh\n--b1--\n";

        /// <summary>
        /// The subjects differ, and file names are the subject with spaces removed: "Lunch plans"
        /// becomes Lunchplans.eml.
        /// </summary>
        static readonly string[] Three =
        {
            Attached,
            Message("Dave <dave@example.com>", "erin@example.com", "Lunch plans", "Lunch body two"),
            Message("frank@example.com", "grace@example.com", "Holiday photos", "Photos body three")
        };

        static string Message(string from, string to, string subject, string body, string contentType = "text/plain")
        {
            // Headers end in bare LF and share one fixed Date; the content type always gets
            // charset utf-8.
            return "From: " + from + "\nTo: " + to + "\nSubject: " + subject + "\nDate: Tue, 2 Jan 2024 09:30:00 +0000\nContent-Type: " + contentType + "; charset=utf-8\n\n" + body + "\n";
        }

        static string Source(params string[] messages)
        {
            string source = Path.Combine(Path.GetTempPath(), "mbox-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(source);
            // Each message follows an mbox "From " separator line and ends with a blank line. All
            // of them go into the single file Inbox.mbox, and the folder is returned rather than
            // the file.
            File.WriteAllText(Path.Combine(source, "Inbox.mbox"), string.Concat(messages.Select(m => "From sender@example.com Mon Jan  1 10:00:00 2024\n" + m + "\n")));
            return source;
        }

        // Builds the export form as the start does and shows it.
        static ExportOSTtoPSTData Open(string source)
        {
            return Ui.Run(() =>
            {
                ExportOSTtoPSTData form = Program.CreateExportForm(source);
                form.Show();
                return form;
            });
        }

        // Opens the export form, picks the format, browses to the destination, presses Ok and closes the first box.
        static ExportOSTtoPSTData Start(string source, string format, out string destination)
        {
            // The destination sits beside the source as source + "-out". It is created before
            // browsing, so the dialog can select it.
            string target = destination = Directory.CreateDirectory(source + "-out").FullName;
            ExportOSTtoPSTData form = Open(source);
            // The format string must match a combo item exactly, or nothing is selected.
            Ui.Run(() => Ui.Find<ComboBox>(form, "cmbPSTVersion").SelectedItem = format);
            // The click is posted rather than run, because the folder dialog's modal loop blocks
            // the UI thread until OK is clicked here.
            ManualResetEvent browsed = Ui.Press(form, "btnBrowse");
            FolderBrowserDialog dialog = (FolderBrowserDialog)Ui.WaitForDialog();
            Ui.Run(() =>
            {
                dialog.SelectedPath = target;
                ((Button)typeof(FolderBrowserDialog).GetField("okButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
                return 0;
            });
            // The event is set only after the browse handler returns, so the path text is settled
            // when checked next.
            Assert.True(browsed.WaitOne(10000));
            Assert.Equal(target, Ui.Run(() => Ui.Find<TextBox>(form, "txtExportPath").Text));
            Ui.Press(form, "btnOk");
            // The unregistered box comes before the export finishes. Start returns while the
            // export may still be running, which the cancel test depends on.
            Assert.Contains("unregistered version", Ui.CloseMessageBox());
            return form;
        }

        // Exports as Start does, then closes the success box and the form.
        static ExportOSTtoPSTData Export(string source, string format, out string destination)
        {
            ExportOSTtoPSTData form = Start(source, format, out destination);
            Assert.Equal("Export completed successfully...", Ui.CloseMessageBox());
            Ui.Run(() => { form.Close(); return 0; });
            return form;
        }

        // Exports the three-message mailbox and returns the mailbox's output folder, which holds one file a message.
        static string ExportThree(string format, string pattern)
        {
            Export(Source(Three), format, out string destination);
            // The output folder is named after the mailbox file, extension included.
            string folder = Path.Combine(destination, "Inbox.mbox");
            Assert.Equal(3, Directory.GetFiles(folder, pattern).Length);
            return folder;
        }

        [Fact]
        public void EmlFilesHoldEachMessage()
        {
            string folder = ExportThree("EML File", "*.eml");
            // "Quarterly report" is saved as Quarterlyreport.eml.
            MimeMessage message = MimeMessage.Load(Path.Combine(folder, "Quarterlyreport.eml"));
            Assert.Equal("Quarterly report", message.Subject);
            Assert.Equal("alice@example.com", message.From.Mailboxes.Single().Address);
            Assert.Equal("bob@example.com", message.To.Mailboxes.Single().Address);
            Assert.Equal("carol@example.com", message.Cc.Mailboxes.Single().Address);
            Assert.Contains("Report body one", message.TextBody);
            MimePart attachment = (MimePart)message.Attachments.Single();
            Assert.Equal("report.txt", attachment.FileName);
            MemoryStream data = new MemoryStream();
            attachment.Content.DecodeTo(data);
            Assert.Equal("attachment data", Encoding.ASCII.GetString(data.ToArray()));
        }

        [Fact]
        public void MsgFilesHoldEachMessage()
        {
            string folder = ExportThree("MSG File", "*.msg");
            // Only the root's string properties are searched, as MsgText reads them.
            string text = MsgText(Path.Combine(folder, "Lunchplans.msg"));
            Assert.Contains("Lunch plans", text);
            Assert.Contains("dave@example.com", text);
            Assert.Contains("Lunch body two", text);
        }

        [Fact]
        public void HtmlFilesHoldEachMessage()
        {
            string folder = ExportThree("HTML File", "*.html");
            string html = File.ReadAllText(Path.Combine(folder, "Holidayphotos.html"));
            Assert.Contains("Holiday photos", html);
            Assert.Contains("frank@example.com", html);
            Assert.Contains("Photos body three", html);
        }

        [Fact]
        public void PstFileListsFoldersAndMessages()
        {
            Export(Source(Three), "PST File", out string destination);
            string pst = Path.Combine(destination, "Converted PST.pst");
            string text = "";
            // Polls up to 100 times at 100 ms, about 10 seconds, until the last subject appears.
            // The PST is read as raw text, so the checks below only look for strings inside it.
            for (int i = 0; i < 100 && !text.Contains("Holiday photos"); i++, Thread.Sleep(100))
            {
                text = File.Exists(pst) ? File.ReadAllText(pst) : "";
            }
            Assert.Contains("Converted PST", text);
            Assert.Contains("Root - Mailbox", text);
            Assert.Contains("Inbox.mbox", text);
            Assert.Contains("Quarterly report", text);
            Assert.Contains("Lunch plans", text);
            Assert.Contains("Holiday photos", text);
        }

        [Fact]
        public void EmlFolderExportsLikeAMailbox()
        {
            string source = Path.Combine(Path.GetTempPath(), "mbox-tests", Guid.NewGuid().ToString("N"));
            // A folder of .eml files under the source is exported like a mailbox into a
            // destination folder of the same name.
            Directory.CreateDirectory(Path.Combine(source, "Archive"));
            for (int i = 0; i < Three.Length; i++)
            {
                File.WriteAllText(Path.Combine(source, "Archive", i + ".eml"), Three[i]);
            }
            Export(source, "EML File", out string destination);
            // Subjects are sorted because directory listing order isn't fixed.
            string[] subjects = Directory.GetFiles(Path.Combine(destination, "Archive"), "*.eml").Select(f => MimeMessage.Load(f).Subject).OrderBy(s => s).ToArray();
            Assert.Equal(new[] { "Holiday photos", "Lunch plans", "Quarterly report" }, subjects);
        }

        [Fact]
        public void ExportRules()
        {
            // Unregistered: 30 messages a folder.
            string[] many = Enumerable.Range(1, 31).Select(i => Message("a@example.com", "b@example.com", "Message " + i, "Body " + i)).ToArray();
            // Of 31 messages only 30 files are written, the limit of the unregistered version.
            Export(Source(many), "EML File", out string destination);
            Assert.Equal(30, Directory.GetFiles(Path.Combine(destination, "Inbox.mbox"), "*.eml").Length);

            // A mailbox of a single message lands directly in the destination.
            Export(Source(Message("a@example.com", "b@example.com", "Single one", "Only body")), "EML File", out destination);
            // With a single message there is no Inbox.mbox folder; the file lands in the
            // destination itself.
            Assert.True(File.Exists(Path.Combine(destination, "Singleone.eml")));

            // Messages that share a subject keep a file each, named without the characters that a file name can't hold.
            Export(Source(Message("a@example.com", "b@example.com", "Lunch plans", "First"), Message("a@example.com", "b@example.com", "Lunch plans", "Second"), Message("a@example.com", "b@example.com", "Why? <now>", "Third")), "EML File", out destination);
            string[] names = Directory.GetFiles(Path.Combine(destination, "Inbox.mbox")).Select(Path.GetFileName).ToArray();
            // The second "Lunch plans" gets the suffix (2). "Why? <now>" loses its space, ?, < and
            // >.
            Assert.Equal(new[] { "Lunchplans(2).eml", "Lunchplans.eml", "Whynow.eml" }.OrderBy(n => n), names.OrderBy(n => n));
        }

        [Fact]
        public void ReadingRules()
        {
            // An RFC 2047 B-encoded subject, which must be decoded before it becomes the file name
            // and subject.
            string subject = "=?UTF-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("Grüße aus Köln")) + "?=";
            // The form is kept so that FolderList can still be read after Export closes it.
            ExportOSTtoPSTData form = Export(Source(
                Message("\"Müller, Hans\" <hans@example.com>", "b@example.com", subject, "Greetings"),
                Message("c@example.com", "d@example.com", "HTML only", "<p>Only <b>HTML</b></p>", "text/html"),
                Attached,
                Message("e@example.com", "f@example.com", "Plain", "No attachment")), "EML File", out string destination);
            string folder = Path.Combine(destination, "Inbox.mbox");

            MimeMessage decoded = MimeMessage.Load(Path.Combine(folder, "GrüßeausKöln.eml"));
            Assert.Equal("Grüße aus Köln", decoded.Subject);
            // A quoted display name with a comma stays one mailbox.
            Assert.Equal("Müller, Hans", decoded.From.Mailboxes.Single().Name);
            Assert.Equal("hans@example.com", decoded.From.Mailboxes.Single().Address);

            Assert.Contains("<b>HTML</b>", MimeMessage.Load(Path.Combine(folder, "HTMLonly.eml")).HtmlBody);

            // One Att flag per message in mailbox order; only Attached, the third, has an
            // attachment.
            Assert.Equal(new[] { false, false, true, false }, form.FolderList[0].MessageHeaderList.Select(h => h.Att).ToArray());

            // A message that can't be read is skipped, the last line of the mailbox is kept, and the mailbox is let go.
            string source = Source(Message("a@example.com", "b@example.com", "Before", "First body"), "not a header line\n", Message("c@example.com", "d@example.com", "After", "Last line"));
            string mailbox = Path.Combine(source, "Inbox.mbox");
            // Trimming drops the final newline, so the last body line has no line end.
            File.WriteAllText(mailbox, File.ReadAllText(mailbox).TrimEnd());
            Export(source, "EML File", out destination);
            Assert.True(File.Exists(Path.Combine(destination, "Inbox.mbox", "Before.eml")));
            Assert.Contains("Last line", MimeMessage.Load(Path.Combine(destination, "Inbox.mbox", "After.eml")).TextBody);
            // Opening with FileShare.None throws if the export still holds the mailbox open.
            new FileStream(mailbox, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void CancelAsksBeforeClosing()
        {
            ExportOSTtoPSTData form = Open(Source(Three));
            ManualResetEvent pressed = Ui.Press(form, "btnCancel");
            // Answering No leaves the form open.
            Assert.Equal("Do you want to stop the export?", Ui.CloseMessageBox("No"));
            Assert.True(pressed.WaitOne(10000));
            Assert.True(Ui.Run(() => form.Visible));
            pressed = Ui.Press(form, "btnCancel");
            Ui.CloseMessageBox("Yes");
            Assert.True(pressed.WaitOne(10000));
            Assert.True(Ui.Run(() => form.IsDisposed));

            // Yes during an export stops it: nothing is written and no box follows.
            string[] many = Enumerable.Range(1, 3000).Select(i => Message("a@example.com", "b@example.com", "Message " + i, "Body " + i)).ToArray();
            form = Start(Source(many), "EML File", out string destination);
            pressed = Ui.Press(form, "btnCancel");
            Ui.CloseMessageBox("Yes");
            Assert.True(pressed.WaitOne(10000));
            // After a one-second wait there must be no output files and no message box left open.
            Thread.Sleep(1000);
            Assert.Empty(Directory.GetFiles(destination, "*", SearchOption.AllDirectories));
            Assert.DoesNotContain("MessageBoxForm", Ui.Run(() => Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToArray()));
        }

        // The text properties of an Outlook .msg file, read with OpenMcdf.
        static string MsgText(string path)
        {
            using (RootStorage root = RootStorage.OpenRead(path, StorageModeFlags.None))
            {
                // Entries ending in 001F are string properties of the MSG format, stored as
                // UTF-16LE. Only the root's direct entries are read, and each one is read whole.
                return string.Join("\n", root.EnumerateEntries().Where(e => e.Name.EndsWith("001F")).Select(e =>
                {
                    using (CfbStream stream = root.OpenStream(e.Name))
                    {
                        byte[] data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                        return Encoding.Unicode.GetString(data);
                    }
                }));
            }
        }
    }
}

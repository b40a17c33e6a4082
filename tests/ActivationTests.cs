using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MBOXtoEMLConverter.Tests
{
    public class ActivationTests
    {
        /// <summary>
        /// Reaches private and static members, both the form's EncryptString and the file dialog's
        /// private fields.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static ActivationTests()
        {
            // Main loops on GetContext forever, so it gets a background thread that ends with the
            // test process.
            new Thread(() => LicenseServer.Program.Main(new string[0])) { IsBackground = true }.Start();
            // This is a fixed wait for the listener to start before the first request, not a
            // readiness check.
            Thread.Sleep(1000);
        }

        static ActivationForm Open()
        {
            return Ui.Run(() =>
            {
                ActivationForm form = new ActivationForm { lc = new Lisense() };
                form.Show();
                return form;
            });
        }

        static void AssertNoKeySaved()
        {
            // Passes only if the current user's registry has no subkey at the path Get(1880)
            // returns.
            Assert.Null(Registry.CurrentUser.OpenSubKey(ObfuscatedStrings.Get(1880)));
        }

        [Fact]
        public void DialogShowsMachineId()
        {
            // The expected id is the board serial when that file exists and is non-empty,
            // otherwise /etc/machine-id.
            string board = "/sys/class/dmi/id/board_serial";
            string id = File.Exists(board) ? File.ReadAllText(board).Trim() : "";
            id = id != "" ? id : File.ReadAllText("/etc/machine-id").Trim();
            ActivationForm form = Open();
            Assert.Contains(id, Ui.Run(() => Ui.Find<Label>(form, "lb_offline_activation").Text));
        }

        [Fact]
        public void OfflineActivationIsRefusedByTheServer()
        {
            ActivationForm form = Open();
            // The text box named lb_machine_id holds the email here; emptying it produces the
            // email prompt checked below.
            Ui.Run(() => Ui.Find<TextBox>(form, "lb_machine_id").Text = "buyer@example.com");
            Ui.Run(() => Ui.Find<TextBox>(form, "tb_serial_number").Text = "SERIAL-1");
            Ui.Press(form, "btn_send_serial_no");
            // Entry 3052 is the refusal text. The licence-file test expects the same text.
            Assert.Equal(ObfuscatedStrings.Get(3052), Ui.CloseMessageBox());
            AssertNoKeySaved();

            Ui.Run(() => Ui.Find<TextBox>(form, "lb_machine_id").Text = "");
            Ui.Press(form, "btn_send_serial_no");
            Assert.Equal("Please enter email id", Ui.CloseMessageBox());
        }

        [Fact]
        public void LicenceFileWithWrongSignatureIsRefused()
        {
            ActivationForm form = Open();
            // This licence is well-formed and ACTIVE but carries the signature WRONG. It is
            // compressed and then encrypted with the form's own private EncryptString, so only the
            // signature check can reject it.
            string xml = "<licenses><license><product>MBOXtoEMLConverter</product><plan>Pro</plan><email_id>buyer@example.com</email_id><machine_id>M</machine_id><serial_no>SERIAL-2</serial_no><start_date>2026-01-01</start_date><expire_date>2027-01-01</expire_date><signature>WRONG</signature><status>ACTIVE</status></license></licenses>";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lic");
            File.WriteAllText(file, (string)typeof(ActivationForm).GetMethod("EncryptString", Hidden).Invoke(null, new object[] { form.CompressString(xml) }));

            Ui.Press(form, "btn_offline_activation");
            // Types the path into the open dialog's private combo box and clicks its open button,
            // as a user would.
            object dialog = Ui.WaitForDialog();
            Ui.Run(() =>
            {
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Hidden).GetValue(dialog)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Hidden).GetValue(dialog)).PerformClick();
                return 0;
            });
            Assert.Equal(ObfuscatedStrings.Get(3052), Ui.CloseMessageBox());
            AssertNoKeySaved();
        }

        [Fact]
        public void OnlineActivationAsksTheDeactivationAddress()
        {
            ActivationForm form = Open();
            form.lc.serial_no = "SERIAL-3";
            form.lc.email_id = "buyer@example.com";
            Ui.Press(form, "btn_online_activation");
            Assert.Equal("Serial SERIAL-3 is not registered for product MBOXtoEMLConverter.", Ui.CloseMessageBox());
        }
    }
}

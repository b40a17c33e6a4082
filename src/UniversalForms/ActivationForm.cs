/*
 * Activates the program's license in one of two ways and can also re-register an existing license.
 * Online activation builds a request URL from the product id, the serial, the machine id (read
 * through a WMI query) and the email. It downloads an XML reply and accepts it only if a status
 * field matches and an MD5 signature over product, serial, start date and expiry date is correct.
 * On success, one copy of the reply (compressed and AES-encrypted online, plain XML from an
 * imported file) is written to a registry value under the current user, a hidden process is
 * started with the executable path, and the application exits. The lc license object is shared
 * state: the file import and the re-register handler both need it assigned beforehand.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Xml.Linq;

namespace MBOXtoEMLConverter
{
    public class ActivationForm : Form
    {
        #region properties
        /// <summary>
        /// Backing field for lc. It is null until a caller assigns it, and it must be set before
        /// the import or re-register handlers run, because both dereference it.
        /// </summary>
        private Lisense license = null;
        public Lisense lc
        {
            get { return license; }
            set { license = value; }
        }
        #endregion

        #region variables
        /// <summary>
        /// Filled by the click handlers; machineId is also set on Load and shown in
        /// lb_offline_activation.
        /// </summary>
        string machineId = "";
        string emailId = "";
        string serialNumber = "";
        /// <summary>
        /// productId goes into every request URL; registryKeyPath is the current-user key that gets
        /// deleted and recreated to store the license.
        /// </summary>
        string productId = ObfuscatedStrings.Get(1834);
        string registryKeyPath = ObfuscatedStrings.Get(1880);
        #endregion
        
        public ActivationForm()
        {
            InitializeComponent();
        }

        #region string manipulation
        /// <summary>
        /// Returns Base64 of a 4-byte length prefix followed by the gzip data. The prefix is the
        /// UTF-8 byte count, not the char count; for "abc" it holds 3. DecompressString reads this
        /// prefix to size its output buffer.
        /// </summary>
        public string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true so memoryStream stays usable after the gzip stream is disposed.
            // Disposing it flushes the final compressed block, which must happen before the stream
            // is read back.
            using (var gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            // Rewind to the start of the stream; otherwise Read would start at the end and copy
            // nothing.
            memoryStream.Position = 0;

            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            var gZipBuffer = new byte[compressedData.Length + 4];
            System.Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            // BitConverter writes the length in the machine's byte order. DecompressString reads
            // it back with BitConverter, so both sides have to run with the same byte order.
            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }

        /// <summary>
        /// Replaces the stored license with one string value. Deleting first (false means an absent
        /// key does not throw) clears any old values before the key is recreated.
        /// </summary>
        void SaveOfflineKey(string offlinekey)
		{
			Registry.CurrentUser.DeleteSubKey(registryKeyPath, false);
			
			string keyPath = registryKeyPath;
			RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
			key.SetValue(ObfuscatedStrings.Get(1928), offlinekey, RegistryValueKind.String);
		}

        /// <summary>
        /// Reverses CompressString: the first 4 bytes give the uncompressed length, and the
        /// remaining bytes are the gzip data that gets inflated into a buffer of exactly that size.
        /// Input that is not valid Base64 or gzip throws, which the import handler's outer catch
        /// absorbs.
        /// </summary>
        public string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                var buffer = new byte[dataLength];

                memoryStream.Position = 0;
                using (var gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    gZipStream.Read(buffer, 0, buffer.Length);
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

        /// <summary>
        /// Hashes the input's bytes in Encoding.Default, the system code page. Each of the 16 MD5
        /// bytes is formatted with the format string from the table, in order. Callers then
        /// upper-case the result before comparing it.
        /// </summary>
        public string getMd5Hash(string input)
        {
            MD5 md5Hasher = MD5.Create();
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString(ObfuscatedStrings.Get(1944)));
            }
            return sBuilder.ToString();
        }
        #endregion

        #region events
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// When the query returns several objects, the loop keeps the last value; when it returns
        /// none, machineId stays empty. The id is embedded between two table strings in the label.
        /// </summary>
        private void ActivationForm_Load(object sender, EventArgs e)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(ObfuscatedStrings.Get(1952));
            // Each click handler repeats this query instead of relying on the value read at Load.
            foreach (ManagementObject queryObj in searcher.Get())
            {
                machineId = queryObj[ObfuscatedStrings.Get(2014)].ToString();
            }
            lb_offline_activation.Text = ObfuscatedStrings.Get(2042) + machineId + ObfuscatedStrings.Get(2286);
        }

        /// <summary>
        /// Fired by the "Get Offline Active" button. The text of lb_machine_id is used as emailId
        /// and tb_serial_number as the serial; an empty lb_machine_id shows a message instead.
        /// </summary>
        private void btn_get_offline_activated_Click(object sender, EventArgs e)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(ObfuscatedStrings.Get(1952));
            foreach (ManagementObject queryObj in searcher.Get())
            {
                machineId = queryObj[ObfuscatedStrings.Get(2014)].ToString();
            }
            if (lb_machine_id.Text != "")
            {
                emailId = lb_machine_id.Text;
                serialNumber = tb_serial_number.Text;
                var l = new Lisense();
                String sg = "";
                // The query parts are fixed table strings interleaved with productId, serial,
                // machineId and emailId, in that order.
                String str = ObfuscatedStrings.Get(2398) + productId + ObfuscatedStrings.Get(2500) + serialNumber + ObfuscatedStrings.Get(2520) + machineId + ObfuscatedStrings.Get(2542) + emailId;
                string result = "";
                byte[] b = null;
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        // Any download failure leaves b null, so the handler ends without a
                        // message.
                        b = client.DownloadData(str);
                    }
                }
                catch
                {

                }
                if (b != null)
                {
                    // Decodes the reply bytes with a named encoding looked up from the table.
                    result = Encoding.GetEncoding(ObfuscatedStrings.Get(2560)).GetString(b);
                    if (result != "" || result!=null)
                    {
                        try
                        {
                            if (result == "")
                            {
                                MessageBox.Show(ObfuscatedStrings.Get(2588));
                                return;
                            }
                            // sg is the form that gets stored for online activation: the raw
                            // reply, compressed and then encrypted. It is computed before the XML
                            // is parsed, so a reply that fails to parse never reaches the save
                            // step.
                            sg = EncryptString(CompressString(result));
                            string expectedSignature = "";
                            XDocument doc = XDocument.Parse(result);
                            if (doc != null)
                            {
                                // Every matching child element overwrites l and expectedSignature,
                                // so the last one decides. If a required child element is missing,
                                // .Value throws and the outer catch shows the failure message.
                                foreach (XElement ele in doc.Root.Elements(ObfuscatedStrings.Get(2668)))
                                {
                                    l.Product = ele.Element(ObfuscatedStrings.Get(2686)).Value.ToString();
                                    l.Plan = ele.Element(ObfuscatedStrings.Get(2704)).Value.ToString();
                                    l.email_id = ele.Element(ObfuscatedStrings.Get(2716)).Value.ToString();
                                    l.machine_id = ele.Element(ObfuscatedStrings.Get(2736)).Value.ToString();
                                    l.serial_no = ele.Element(ObfuscatedStrings.Get(2760)).Value.ToString();
                                    l.start_date = ele.Element(ObfuscatedStrings.Get(2782)).Value.ToString();
                                    l.expire_date = ele.Element(ObfuscatedStrings.Get(2806)).Value.ToString();
                                    l.signature = ele.Element(ObfuscatedStrings.Get(2832)).Value.ToString();
                                    // The signature input is a fixed wrapper string, then product,
                                    // serial, start date, expiry date, then the wrapper again. It
                                    // is lower-cased before hashing and upper-cased after.
                                    // Example: product "P", serial "S", start "A", expiry "B" and
                                    // wrapper W give the MD5 of lower(W+"PSAB"+W) in upper case.
                                    expectedSignature = ObfuscatedStrings.Get(2854) + l.Product + l.serial_no + l.start_date + l.expire_date + ObfuscatedStrings.Get(2854);
                                    expectedSignature = expectedSignature.ToLower();
                                    expectedSignature = getMd5Hash(expectedSignature);
                                    expectedSignature = expectedSignature.ToUpper();
                                    l.STATUS = ele.Element(ObfuscatedStrings.Get(2860)).Value.ToString();
                                    l.OffLineKey = sg;
                                }
                            }
                            try
                            {
                                // Both conditions must hold: the status must equal the table
                                // value, and the reply's signature must match exactly, including
                                // case.
                                if (l.STATUS == ObfuscatedStrings.Get(2876) && l.signature == expectedSignature)
                                {
                                    SaveOfflineKey(sg);
                                    MessageBox.Show(ObfuscatedStrings.Get(2892));
                                    // Starts a hidden, windowless process whose arguments wrap the
                                    // current executable path, then exits this instance so the new
                                    // license state is read on the next start.
                                    var processInfo = new ProcessStartInfo() { Arguments = ObfuscatedStrings.Get(2970) + Application.ExecutablePath + ObfuscatedStrings.Get(3028), WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true, FileName = ObfuscatedStrings.Get(3034) };
                                    Process.Start(processInfo);
                                    Application.Exit();
                                }
                                else
                                {
                                    MessageBox.Show(ObfuscatedStrings.Get(3052));
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        catch
                        {
                            MessageBox.Show(ObfuscatedStrings.Get(2588));
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(ObfuscatedStrings.Get(3190));
            }
        }

        /// <summary>
        /// Text is encoded as UTF-16 (Encoding.Unicode) and encrypted with AES using the default
        /// mode and padding. The key (32 bytes, AES-256) and the IV (the next 16 bytes) come from
        /// one PBKDF2 stream seeded by a fixed password and salt, so the same text always encrypts
        /// to the same output.
        /// </summary>
        private static String EncryptString(String text)
        {
            String password = ObfuscatedStrings.Get(3236);
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            using (Aes aes = Aes.Create())
            {
                Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, Encoding.ASCII.GetBytes("SALT-PLACEHOLDER"));
                // Key and IV must be taken in this order and with these lengths; DecryptString
                // repeats the same sequence to rebuild the identical pair.
                aes.Key = deriveBytes.GetBytes(32);
                aes.IV = deriveBytes.GetBytes(16);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(bytes, 0, bytes.Length);
                        // Closing the CryptoStream writes the final padded block; without it
                        // memoryStream.ToArray would miss the last block.
                        cryptoStream.Close();
                    }
                    text = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            return text;
        }

        /// <summary>
        /// Fired by the "Activate Online" button. It sends the serial and email from lc plus the
        /// current machine id to a second URL, shows the reply, deletes the stored license key and
        /// restarts. lc must be assigned first, because a null lc throws at lc.serial_no.
        /// </summary>
        private void btn_send_serial_no_Click(object sender, EventArgs e)
        {
            string serial_number = "";
            string machine_id = "";
            string email_id = "";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(ObfuscatedStrings.Get(1952));
            foreach (ManagementObject queryObj in searcher.Get())
            {
                machine_id = queryObj[ObfuscatedStrings.Get(2014)].ToString();
            }
            
            serial_number = lc.serial_no;
            email_id = lc.email_id;
            if (email_id != "" && serial_number != "")
            {
                // The URL reuses the same parameter separators as the activation request, with a
                // different leading string.
                String url = ObfuscatedStrings.Get(3292) + productId + ObfuscatedStrings.Get(2500) + serial_number + ObfuscatedStrings.Get(2520) + machine_id + ObfuscatedStrings.Get(2542) + email_id;
                string result = "";
                if (url != "")
                {
                    try
                    {
                        using (WebClient client = new WebClient())
                        {
                            result = client.DownloadString(url);
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a download error the message box still runs, showing an empty
                        // result, and the key deletion and restart still follow.
                        MessageBox.Show(ex.Message);
                    }
                    MessageBox.Show(result);
                    try
                    {
                        // Runs whatever the server replied, so the stored license is removed on
                        // every pass through this branch. Exceptions from deletion or process
                        // start are swallowed.
                        Registry.CurrentUser.DeleteSubKey(registryKeyPath, false);
                        var processInfo = new ProcessStartInfo() { Arguments = ObfuscatedStrings.Get(2970) + Application.ExecutablePath + ObfuscatedStrings.Get(3028), WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true, FileName = ObfuscatedStrings.Get(3034) };
                        Process.Start(processInfo);
                        Application.Exit();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of EncryptString. It replaces one table substring with another before Base64
        /// decoding, then decrypts with the identically derived key and IV and reads the plaintext
        /// as UTF-16. A wrong key or corrupt data throws when the CryptoStream is closed.
        /// </summary>
        static String DecryptString(String text)
        {
            String password = ObfuscatedStrings.Get(3236);
            text = text.Replace(ObfuscatedStrings.Get(3400), ObfuscatedStrings.Get(3406));
            byte[] bytes = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, Encoding.ASCII.GetBytes("SALT-PLACEHOLDER"));
                aes.Key = deriveBytes.GetBytes(32);
                aes.IV = deriveBytes.GetBytes(16);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(bytes, 0, bytes.Length);
                        cryptoStream.Close();
                    }
                    text = Encoding.Unicode.GetString(memoryStream.ToArray());
                }
            }
            return text;
        }
        #endregion

        /// <summary>
        /// Fired by the "Import License File" button. The file text is decrypted and then
        /// decompressed into XML, the same order in reverse to how
        /// EncryptString(CompressString(...)) builds a payload.
        /// </summary>
        private void linkLabel_fromBuyer_LinkClicked(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = ObfuscatedStrings.Get(3412);
            dialog.Title = ObfuscatedStrings.Get(3484);
            DialogResult res = dialog.ShowDialog();
            if (res == DialogResult.OK)
            {
                string fileName = dialog.FileName;
                try
                {
                    string str = File.ReadAllText(fileName);
                    // Any failure here (unreadable file, bad Base64, wrong key, bad gzip,
                    // malformed XML, missing element or a null lc) falls to the empty outer catch,
                    // so nothing is shown.
                    string result = DecompressString(DecryptString(str));
                    string expectedSignature = "";
                    XDocument doc = XDocument.Parse(result);
                    if (doc != null)
                    {
                        foreach (XElement ele in doc.Root.Elements(ObfuscatedStrings.Get(2668)))
                        {
                            lc.Product = ele.Element(ObfuscatedStrings.Get(2686)).Value.ToString();
                            lc.Plan = ele.Element(ObfuscatedStrings.Get(2704)).Value.ToString();
                            lc.email_id = ele.Element(ObfuscatedStrings.Get(2716)).Value.ToString();
                            lc.machine_id = ele.Element(ObfuscatedStrings.Get(2736)).Value.ToString();
                            lc.serial_no = ele.Element(ObfuscatedStrings.Get(2760)).Value.ToString();
                            lc.start_date = ele.Element(ObfuscatedStrings.Get(2782)).Value.ToString();
                            lc.expire_date = ele.Element(ObfuscatedStrings.Get(2806)).Value.ToString();
                            lc.signature = ele.Element(ObfuscatedStrings.Get(2832)).Value.ToString();
                            expectedSignature = ObfuscatedStrings.Get(2854) + lc.Product + lc.serial_no + lc.start_date + lc.expire_date + ObfuscatedStrings.Get(2854);
                            expectedSignature = expectedSignature.ToLower();
                            expectedSignature = getMd5Hash(expectedSignature);
                            expectedSignature = expectedSignature.ToUpper();
                            lc.STATUS = ele.Element(ObfuscatedStrings.Get(2860)).Value.ToString();
                            // Unlike the online path, the decompressed plain XML is stored, both
                            // in lc.OffLineKey and in the registry.
                            lc.OffLineKey = result;
                        }
                    }
                    try
                    {
                        if (lc.STATUS == ObfuscatedStrings.Get(2876) && lc.signature == expectedSignature)
                        {
                            SaveOfflineKey(result);
                            MessageBox.Show(ObfuscatedStrings.Get(2892));
                            var processInfo = new ProcessStartInfo() { Arguments = ObfuscatedStrings.Get(2970) + Application.ExecutablePath + ObfuscatedStrings.Get(3028), WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true, FileName = ObfuscatedStrings.Get(3034) };
                            Process.Start(processInfo);
                            Application.Exit();
                        }
                        else
                        {
                            MessageBox.Show(ObfuscatedStrings.Get(3052));
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                catch
                {
                }
            }
        }

        #region dispose
        /// <summary>
        /// Disposes designer components only when called from Dispose(), not from the finalizer,
        /// then lets the base form release its own handles.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region windows form designer generated code
        private IContainer components;

        /// <summary>
        /// Designer layout. Button handlers do not follow the button names: btn_send_serial_no runs
        /// btn_get_offline_activated_Click, btn_online_activation runs btn_send_serial_no_Click,
        /// and btn_offline_activation runs the file-import handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.lb_offline_activation = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn_offline_activation = new System.Windows.Forms.Button();
            this.linkLabel_fromBuyer = new System.Windows.Forms.LinkLabel();
            this.btn_online_activation = new System.Windows.Forms.Button();
            this.btn_send_serial_no = new System.Windows.Forms.Button();
            this.lb_serial_number = new System.Windows.Forms.Label();
            this.tb_email_id = new System.Windows.Forms.Label();
            this.tb_serial_number = new System.Windows.Forms.TextBox();
            this.lb_machine_id = new System.Windows.Forms.TextBox();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.Location = new System.Drawing.Point(198, 341);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 40);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // lb_offline_activation
            // 
            this.lb_offline_activation.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_offline_activation.Location = new System.Drawing.Point(12, 265);
            this.lb_offline_activation.Name = "lb_offline_activation";
            this.lb_offline_activation.Size = new System.Drawing.Size(506, 64);
            this.lb_offline_activation.TabIndex = 8;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btn_offline_activation);
            this.groupBox2.Controls.Add(this.linkLabel_fromBuyer);
            this.groupBox2.Controls.Add(this.btn_online_activation);
            this.groupBox2.Controls.Add(this.btn_send_serial_no);
            this.groupBox2.Controls.Add(this.lb_serial_number);
            this.groupBox2.Controls.Add(this.tb_email_id);
            this.groupBox2.Controls.Add(this.tb_serial_number);
            this.groupBox2.Controls.Add(this.lb_machine_id);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(506, 238);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Purchasing Options";
            // 
            // btn_offline_activation
            // 
            this.btn_offline_activation.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btn_offline_activation.ForeColor = System.Drawing.Color.Black;
            this.btn_offline_activation.Location = new System.Drawing.Point(296, 181);
            this.btn_offline_activation.Name = "btn_offline_activation";
            this.btn_offline_activation.Size = new System.Drawing.Size(175, 39);
            this.btn_offline_activation.TabIndex = 7;
            this.btn_offline_activation.Text = "Import License File";
            this.btn_offline_activation.UseVisualStyleBackColor = true;
            this.btn_offline_activation.Click += new System.EventHandler(this.linkLabel_fromBuyer_LinkClicked);
            // 
            // linkLabel_fromBuyer
            // 
            this.linkLabel_fromBuyer.AutoSize = true;
            this.linkLabel_fromBuyer.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.linkLabel_fromBuyer.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel_fromBuyer.Location = new System.Drawing.Point(101, 153);
            this.linkLabel_fromBuyer.Name = "linkLabel_fromBuyer";
            this.linkLabel_fromBuyer.Size = new System.Drawing.Size(395, 16);
            this.linkLabel_fromBuyer.TabIndex = 6;
            this.linkLabel_fromBuyer.TabStop = true;
            this.linkLabel_fromBuyer.Text = "For offline activation please email machine id to vendor to get offline ID.";
            // 
            // btn_online_activation
            // 
            this.btn_online_activation.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btn_online_activation.Location = new System.Drawing.Point(156, 181);
            this.btn_online_activation.Name = "btn_online_activation";
            this.btn_online_activation.Size = new System.Drawing.Size(134, 38);
            this.btn_online_activation.TabIndex = 5;
            this.btn_online_activation.Text = "Activate Online";
            this.btn_online_activation.UseVisualStyleBackColor = true;
            this.btn_online_activation.Click += new System.EventHandler(this.btn_send_serial_no_Click);
            // 
            // btn_send_serial_no
            // 
            this.btn_send_serial_no.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btn_send_serial_no.ForeColor = System.Drawing.Color.Black;
            this.btn_send_serial_no.Location = new System.Drawing.Point(22, 180);
            this.btn_send_serial_no.Name = "btn_send_serial_no";
            this.btn_send_serial_no.Size = new System.Drawing.Size(128, 39);
            this.btn_send_serial_no.TabIndex = 4;
            this.btn_send_serial_no.Text = "Get Offline Active";
            this.btn_send_serial_no.UseVisualStyleBackColor = true;
            this.btn_send_serial_no.Click += new System.EventHandler(this.btn_get_offline_activated_Click);
            // 
            // lb_serial_number
            // 
            this.lb_serial_number.AutoSize = true;
            this.lb_serial_number.BackColor = System.Drawing.Color.Transparent;
            this.lb_serial_number.ForeColor = System.Drawing.Color.Black;
            this.lb_serial_number.Location = new System.Drawing.Point(17, 115);
            this.lb_serial_number.Name = "lb_serial_number";
            this.lb_serial_number.Size = new System.Drawing.Size(28, 13);
            this.lb_serial_number.TabIndex = 3;
            this.lb_serial_number.Text = "Email:";
            // 
            // tb_email_id
            // 
            this.tb_email_id.AutoSize = true;
            this.tb_email_id.BackColor = System.Drawing.Color.Transparent;
            this.tb_email_id.ForeColor = System.Drawing.Color.Black;
            this.tb_email_id.Location = new System.Drawing.Point(19, 50);
            this.tb_email_id.Name = "tb_email_id";
            this.tb_email_id.Size = new System.Drawing.Size(53, 13);
            this.tb_email_id.TabIndex = 2;
            this.tb_email_id.Text = "Serial:";
            // 
            // tb_serial_number
            // 
            this.tb_serial_number.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_serial_number.Location = new System.Drawing.Point(104, 107);
            this.tb_serial_number.Multiline = true;
            this.tb_serial_number.Name = "tb_serial_number";
            this.tb_serial_number.Size = new System.Drawing.Size(379, 30);
            this.tb_serial_number.TabIndex = 1;
            // 
            // lb_machine_id
            // 
            this.lb_machine_id.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_machine_id.Location = new System.Drawing.Point(104, 46);
            this.lb_machine_id.Multiline = true;
            this.lb_machine_id.Name = "lb_machine_id";
            this.lb_machine_id.Size = new System.Drawing.Size(379, 30);
            this.lb_machine_id.TabIndex = 0;
            // 
            // ActivationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(541, 402);
            this.ControlBox = false;
            this.Controls.Add(this.lb_offline_activation);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ActivationForm";
            this.Text = "MBOX to EML Converter - Activation";
            this.Load += new System.EventHandler(this.ActivationForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lb_offline_activation;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btn_offline_activation;
        private System.Windows.Forms.LinkLabel linkLabel_fromBuyer;
        private System.Windows.Forms.Button btn_online_activation;
        private System.Windows.Forms.Button btn_send_serial_no;
        private System.Windows.Forms.Label lb_serial_number;
        /// <summary>
        /// Labelled "Serial:" on screen; the serial itself is typed into tb_serial_number.
        /// </summary>
        private System.Windows.Forms.Label tb_email_id;
        private System.Windows.Forms.TextBox tb_serial_number;
        /// <summary>
        /// A TextBox next to the "Serial:" label; its text is what btn_get_offline_activated_Click
        /// reads as emailId.
        /// </summary>
        private System.Windows.Forms.TextBox lb_machine_id;
    }
}

/*
 * Exports mail from the checked tree folders into one new PST, or into per-folder directories of
 * .msg, .eml or .html files. The Ok button turns the Save As choice into exportType and starts a
 * BackgroundWorker running LoadData. For each checked FolderList entry, GetFile fills the shared
 * msgList and msgheaderList fields and stores them on the entry. It reads them either by parsing
 * every .eml file in a directory or by splitting an mbox file at lines starting with "From " into
 * numbered temporary .eml files. LoadData turns each LumiSoft Mime into an Aspose MapiMessage
 * through GetMessageHeader, then adds it to the PST folder chosen by AddFolder and initFolder or
 * saves it under a name from GetUniqueFileName. Cancel and form closing set the isexport flag,
 * which the loops check between folders, messages and mbox lines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Text;
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Mail;
using System.Text.RegularExpressions;
using Aspose.Email.Outlook;
using LumiSoft.Net.Mime;

namespace MBOXtoEMLConverter
{
    public partial class ExportOSTtoPSTData : Form
    {
        #region Variable Declaration

        #region Public
        public TreeView treeView { get; set; }
        /// <summary>
        /// Compared with "TRIAL" in btnOk_Click and in every export loop. Any other value, null
        /// included, shows the unregistered notice and stops each folder after 30 messages.
        /// </summary>
        public string SoftwareAs { get; set; }
        /// <summary>
        /// Used both as the PST file name in getPSTPath and as the store display name in CreatePST.
        /// ExportOSTtoPSTData_Load sets it to "Converted PST" when the form first loads, replacing
        /// any value assigned before the form is shown.
        /// </summary>
        public string DestinationStoreName { get; set; }
        /// <summary>
        /// Removed from each tree node path to leave the folder chain that is rebuilt in the PST or
        /// under toPath, and shown as the folder being exported. String.Replace removes every
        /// occurrence, not only a leading one. Example: with "Root" here and node path
        /// "Root\Archive\Work", the relative chain is "\Archive\Work".
        /// </summary>
        public string SourceFolderPath { get; set; }
        /// <summary>
        /// Entries the export walks in list order. Only those whose TreeNode is checked are loaded.
        /// GetFile writes each loaded entry's MessageList and MessageHeaderList, and LoadData reads
        /// them back straight after.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        public string tempPath { get; set; }
        #endregion

        #region Extra
        string sChk;
        /// <summary>
        /// Mode that LoadData branches on: ".pst", ".msg", ".eml" or "HTML" as set by btnOk_Click.
        /// The radio handlers can store other values, but Ok replaces them before the worker
        /// starts.
        /// </summary>
        string exportType = string.Empty;
        string RootFolder;
        int checkclick = 0;
        /// <summary>
        /// Cancel flag: 0 while an export may run, 1 once Cancel is confirmed or the form is
        /// closing. btnOk_Click resets it to 0. LoadData checks it before each folder and each
        /// message, and GetFile before each file or mbox line. When it is 1, GetFile also
        /// suppresses its error box.
        /// </summary>
        int isexport = 0;
        /// <summary>
        /// Destination directory picked with Browse. It stays empty until then, so the PST path
        /// becomes a backslash plus the store name plus ".pst", and the file exports build
        /// directories from a path that starts with a backslash.
        /// </summary>
        string toPath = string.Empty;
        string errorLogFilePath;
        StreamWriter Writer = null;
        /// <summary>
        /// Messages parsed by GetFile for the folder now being loaded. LoadData gives it a new list
        /// before each GetFile call, and GetFile hands that same list to the folder entry, so
        /// entries never share a list.
        /// </summary>
        List<Mime> msgList = new List<Mime>();
        /// <summary>
        /// Header rows (number, date, sender, subject, attachment flag) built by GetFile alongside
        /// msgList: one per successfully parsed message, in the same order.
        /// </summary>
        List<clsMessageHeader> msgheaderList = new List<clsMessageHeader>();
        string CurrentMidPath;
        Mime currentMessage = null;
        int messageCount = 0;
        #endregion

        Thread thread = null;
        ThreadStart startdelegate = null;
        PersonalStorage personalStorage = null;
        /// <summary>
        /// The PST being written. CreatePST sets it, AddFolder and initFolder read it, and
        /// ReleaseStore disposes it at the end of LoadData.
        /// </summary>
        PersonalStorage destPST = null;
        /// <summary>
        /// Folder that PST-mode messages are added to. initFolder sets it once per folder before
        /// that folder's message loop. It keeps its previous value if initFolder fails before its
        /// assignment.
        /// </summary>
        FolderInfo destinationFolder = null;
        #endregion

        #region Constructors
        public ExportOSTtoPSTData()
        {
            // Default mode until Ok maps the combo box choice. It also keeps exportType non-empty,
            // which btnOk_Click requires before it starts a run.
            exportType = ".pst";
            InitializeComponent();
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Sets exportType, but btnOk_Click reassigns exportType from cmbPSTVersion before each
        /// run, so this value only lasts until Ok is pressed.
        /// </summary>
        private void rdbtnEML_CheckedChanged(object sender, EventArgs e)
        {
            exportType = ".eml";
        }

        /// <summary>
        /// Starts an export when exportType is set and the button still reads "Ok"; otherwise it
        /// closes the form. The work runs on a BackgroundWorker so the form stays responsive, which
        /// is why LoadData marshals its control updates through Invoke.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears a cancel left over from an earlier run, so LoadData and GetFile do not
                // stop at once.
                isexport = 0;
                if (exportType != string.Empty && btnOk.Text == @"Ok")
                {
                    // Any value other than "TRIAL" gets this notice before the run. It matches the
                    // 30-message cut in each LoadData loop.
                    if (SoftwareAs != @"TRIAL")
                    {
                        MessageBox.Show(@"You are using an unregistered version and the export will complete for only 30 messages in each folder.");
                    }
                    try
                    {
                        // Maps the Save As text to the value LoadData branches on. HTML uses
                        // "HTML" with no dot. Unlisted text, such as an empty selection, falls
                        // back to ".pst".
                        if (cmbPSTVersion.Text == @"PST File")
                        {
                            exportType = ".pst";
                        }
                        else if (cmbPSTVersion.Text == @"EML File")
                        {
                            exportType = ".eml";
                        }
                        else if (cmbPSTVersion.Text == @"MSG File")
                        {
                            exportType = ".msg";
                        }
                        else if (cmbPSTVersion.Text == @"HTML File")
                        {
                            exportType = "HTML";
                        }
                        else
                        {
                            exportType = ".pst";
                        }
                        // No completion handler is attached to the worker, so LoadData itself
                        // re-enables Ok, shows the result and releases the store. It also catches
                        // its own exceptions, so none reach the worker.
                        BackgroundWorker worker = new BackgroundWorker();
                        worker.DoWork += LoadData;
                        worker.RunWorkerAsync();
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    // Reached when exportType is empty or the button text is not "Ok".
                    this.Close();
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Worker body. It disables Ok, then runs one of four near-identical loops chosen by
        /// exportType. Each loop loads every checked FolderList entry with GetFile, works out its
        /// relative folder, builds a MapiMessage per Mime, and writes it to the PST or to a file.
        /// At the end it either releases the PST quietly after a cancel, or re-enables Ok and
        /// reports success. An exception escaping the inner catches ends the run with no message
        /// and leaves Ok disabled.
        /// </summary>
        public void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            try
            {
                // The method runs on a worker thread, so controls are reached through Invoke. The
                // else branch covers a direct call on the UI thread.
                if (btnOk.InvokeRequired)
                    btnOk.Invoke(new MethodInvoker(delegate { btnOk.Enabled = false; }));
                else
                    btnOk.Enabled = false;

                // PST mode: the file is created once before the folder loop, so every checked
                // folder lands in a single store.
                if (exportType == ".pst")
                {
                    // getPSTPath picks toPath\<store name>.pst, or a time-stamped name when that
                    // file exists. CreatePST therefore normally creates a fresh Unicode PST rather
                    // than opening an old one.
                    CreatePST(getPSTPath(toPath), DestinationStoreName);
                    foreach (clsFolderList tempFolderList in FolderList)
                    {
                        // Only checked entries are exported, and a cancel keeps further folders
                        // from starting. A folder already in its message loop stops at its next
                        // per-message check.
                        if (tempFolderList.TreeNode.Checked && isexport == 0)
                        {
                            string sourcePath = "";
                            // New lists before GetFile, because GetFile appends to these fields
                            // and then stores them on the entry; keeping the previous lists would
                            // mix one folder's messages into the next.
                            msgList = new List<Mime>();
                            msgheaderList = new List<clsMessageHeader>();
                            GetFile(tempFolderList);
                            string path1 = "";
                            // GetFile does not assign this list when a directory has no files or
                            // the load throws before the end. Unless an earlier run set it, such a
                            // folder is skipped here without any PST folder being created.
                            if (tempFolderList.MessageHeaderList != null)
                            {
                                // A single loaded header selects the parent node's path instead of
                                // the node's own. Example: one message in node "Root\Archive\Work"
                                // gives path1 "Root\Archive", so it goes into Archive; two or more
                                // give "Root\Archive\Work". For a top-level node Parent is null,
                                // and the exception reaches the outer catch, ending the whole run.
                                if (tempFolderList.MessageHeaderList.Count == 1)
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.FullPath;
                                }
                                // Strips SourceFolderPath to leave the chain rebuilt in the PST,
                                // usually starting with a backslash: "Root\Archive\Work" minus
                                // "Root" is "\Archive\Work".
                                string sOutPutFolder = path1.Replace(SourceFolderPath, "");
                                // Creates any folders missing along the chain, passing "Mail" as
                                // the folder class. initFolder then walks the same chain and sets
                                // destinationFolder. Both split on the directory separator, so the
                                // leading empty piece of "\Archive\Work" is looked up as a folder
                                // named "".
                                AddFolder(sOutPutFolder, "Mail");
                                initFolder(sOutPutFolder);
                                try
                                {
                                    // An empty message list skips the folder after its PST folder
                                    // has already been created.
                                    if (tempFolderList.MessageList.Count() > 0)
                                    {
                                        // The bar range is the folder's full message count, even
                                        // when the 30-message cut stops the loop early, so the bar
                                        // then ends part-filled.
                                        int countfile = tempFolderList.MessageList.Count();
                                        if (CountLabel.InvokeRequired)
                                            CountLabel.Invoke(new MethodInvoker(delegate { prgbarExport.Maximum = countfile; CountLabel.Text = @"Exporting Folder: " + sourcePath + @".."; }));
                                        else
                                        {
                                            prgbarExport.Maximum = countfile;
                                            CountLabel.Text = @"Exporting Folder: " + sourcePath + @"..";
                                        }
                                        if (countfile > 0)
                                        {
                                            // One-based counter, shown in the status text and used
                                            // as the progress value. It is tested against 30 after
                                            // being incremented, so messages 1 to 30 are exported
                                            // and the 31st breaks the loop.
                                            int counti = 0;
                                            foreach (Mime tempMessage in tempFolderList.MessageList)
                                            {
                                                counti++;
                                                if (SoftwareAs != @"TRIAL" && counti > 30)
                                                {
                                                    break;
                                                }
                                                if (isexport == 1)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    // A null entity array skips the header, attachments
                                                    // and body, but the empty MapiMessage is still added
                                                    // to the folder below.
                                                    MimeEntity[] entities = tempMessage.MimeEntities;
                                                    // A new message per Mime. GetMessageHeader fills in
                                                    // its sender, recipients, subject and times.
                                                    var msg = new MapiMessage();
                                                    string subject = "";
                                                    if (entities != null)
                                                    {
                                                        try
                                                        {
                                                            // Header, subject and read flag share one try. If
                                                            // GetMessageHeader throws, subject stays empty and
                                                            // the message is not flagged read, yet attachments
                                                            // and body are still copied.
                                                            GetMessageHeader(tempMessage, msg);
                                                            subject = tempMessage.MainEntity.Subject;
                                                            msg.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch
                                                        {

                                                        }

                                                        // Only parts with a Content-Disposition file name
                                                        // become attachments. Decoded Data is tried first,
                                                        // and the encoded bytes are the fallback if adding
                                                        // it throws. An attachment failing both ways is
                                                        // dropped without affecting the others.
                                                        for (int attachmentCount = tempMessage.Attachments.Length, v = 0; v < attachmentCount; v++)
                                                        {
                                                            if (tempMessage.Attachments[v].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try
                                                                    {
                                                                        msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].DataEncoded);
                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            // Body in priority order: the HTML text; else the
                                                            // plain text, set as RTF when it contains "<table"
                                                            // and as plain text otherwise; else each MIME entity
                                                            // that has data, read as text.
                                                            if (tempMessage.BodyHtml != null)
                                                            {
                                                                msg.SetBodyContent(tempMessage.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else if (tempMessage.BodyText != null)
                                                            {
                                                                if (tempMessage.BodyText.Contains("<table"))
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.Rtf);
                                                                }
                                                                else
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.PlainText);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Each entity with data overwrites the body set by
                                                                // the one before, so the last such entity in
                                                                // MimeEntities becomes the body.
                                                                int countSub = tempMessage.MimeEntities.Length;
                                                                if (countSub > 0)
                                                                {
                                                                    for (int Subcount = 0; Subcount < countSub; Subcount++)
                                                                    {
                                                                        MimeEntity subEn = tempMessage.MimeEntities[Subcount];
                                                                        if (subEn.Data != null)
                                                                        {
                                                                            byte[] bytes = subEn.Data;
                                                                            // GetStringFromBytes reads the bytes as UTF-8 unless
                                                                            // a byte-order mark names another encoding.
                                                                            var str = GetStringFromBytes(bytes);
                                                                            msg.SetBodyContent(str, BodyContentType.Rtf);
                                                                        }
                                                                    }

                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    // Runs even when building the message failed
                                                    // partway, since those steps have their own catches.
                                                    // An exception here, for example from a
                                                    // destinationFolder that was never set, skips only
                                                    // this message.
                                                    destinationFolder.AddMessage(msg);
                                                    // Progress and status update after the add, so the
                                                    // count includes messages whose building failed
                                                    // quietly.
                                                    if (lblProcess.InvokeRequired)
                                                        lblProcess.Invoke(new MethodInvoker(delegate { prgbarExport.Value = counti; lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @".."; }));
                                                    else
                                                        lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @"..";
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                else if (exportType == ".msg")
                {
                    // MSG mode: the same folder and message steps as PST mode, but each folder
                    // becomes a directory under toPath and each message a .msg file. No PST is
                    // created.
                    foreach (clsFolderList tempFolderList in FolderList)
                    {
                        if (tempFolderList.TreeNode.Checked && isexport == 0)
                        {
                            string sourcePath = "";
                            msgList = new List<Mime>();
                            msgheaderList = new List<clsMessageHeader>();
                            // GetFile must run before the MessageHeaderList test below, because it
                            // is what sets that list on this entry.
                            GetFile(tempFolderList);
                            string path1 = "";
                            if (tempFolderList.MessageHeaderList != null)
                            {
                                if (tempFolderList.MessageHeaderList.Count == 1)
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.FullPath;
                                }
                                // Joins toPath and the relative chain, then collapses a doubled
                                // backslash. Example: toPath "Out" with "\Archive\Work" gives
                                // "Out\\Archive\Work" and then "Out\Archive\Work".
                                string sOutPutFolder = toPath + "\\" + path1.Replace(SourceFolderPath, "");
                                sOutPutFolder = sOutPutFolder.Replace("\\\\", "\\");
                                // CreateDirectory makes every missing level and does nothing when
                                // the directory exists, so exporting again into the same place
                                // reuses it. File name clashes are handled per message by
                                // GetUniqueFileName.
                                Directory.CreateDirectory(sOutPutFolder);
                                try
                                {
                                    if (tempFolderList.MessageList.Count() > 0)
                                    {
                                        int countfile = tempFolderList.MessageList.Count();
                                        if (CountLabel.InvokeRequired)
                                            CountLabel.Invoke(new MethodInvoker(delegate { prgbarExport.Maximum = countfile; CountLabel.Text = @"Exporting Folder: " + sourcePath + @".."; }));
                                        else
                                        {
                                            prgbarExport.Maximum = countfile;
                                            CountLabel.Text = @"Exporting Folder: " + sourcePath + @"..";
                                        }
                                        if (countfile > 0)
                                        {
                                            int counti = 0;
                                            foreach (Mime tempMessage in tempFolderList.MessageList)
                                            {
                                                counti++;
                                                // The same cut as the PST loop, applied per folder,
                                                // so each checked folder can contribute up to 30
                                                // messages.
                                                if (SoftwareAs != @"TRIAL" && counti > 30)
                                                {
                                                    break;
                                                }
                                                if (isexport == 1)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    MimeEntity[] entities = tempMessage.MimeEntities;
                                                    var msg = new MapiMessage();
                                                    string subject = "";
                                                    if (entities != null)
                                                    {
                                                        try
                                                        {
                                                            // Sets msg.Subject, which names the saved file
                                                            // below. If this throws before the subject is set,
                                                            // the file name comes from whatever Subject the new
                                                            // message holds.
                                                            GetMessageHeader(tempMessage, msg);
                                                            subject = tempMessage.MainEntity.Subject;
                                                            msg.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch
                                                        {

                                                        }

                                                        for (int attachmentCount = tempMessage.Attachments.Length, v = 0; v < attachmentCount; v++)
                                                        {
                                                            if (tempMessage.Attachments[v].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try
                                                                    {
                                                                        msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].DataEncoded);
                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            if (tempMessage.BodyHtml != null)
                                                            {
                                                                msg.SetBodyContent(tempMessage.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else if (tempMessage.BodyText != null)
                                                            {
                                                                if (tempMessage.BodyText.Contains("<table"))
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.Rtf);
                                                                }
                                                                else
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.PlainText);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                int countSub = tempMessage.MimeEntities.Length;
                                                                if (countSub > 0)
                                                                {
                                                                    for (int Subcount = 0; Subcount < countSub; Subcount++)
                                                                    {
                                                                        MimeEntity subEn = tempMessage.MimeEntities[Subcount];
                                                                        if (subEn.Data != null)
                                                                        {
                                                                            byte[] bytes = subEn.Data;
                                                                            var str = GetStringFromBytes(bytes);
                                                                            msg.SetBodyContent(str, BodyContentType.Rtf);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    // The name comes from msg.Subject, cleaned and
                                                    // numbered so that an existing file is not
                                                    // overwritten. A null subject makes Regex.Replace
                                                    // throw, and the catch below then skips this
                                                    // message.
                                                    string fileName = GetUniqueFileName(sOutPutFolder, msg.Subject, ".msg");
                                                    // GetUniqueFileName returns the name without its
                                                    // extension, so the extension is appended here. It
                                                    // must match the one given to the existence check.
                                                    msg.Save(sOutPutFolder + "\\" + fileName + ".msg");
                                                    if (lblProcess.InvokeRequired)
                                                        lblProcess.Invoke(new MethodInvoker(delegate { prgbarExport.Value = counti; lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @".."; }));
                                                    else
                                                        lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @"..";
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                else if (exportType == ".eml")
                {
                    // EML mode: the same steps as MSG mode, except that each MapiMessage is
                    // written as an .eml file with SaveOptions.DefaultEml.
                    foreach (clsFolderList tempFolderList in FolderList)
                    {
                        if (tempFolderList.TreeNode.Checked && isexport == 0)
                        {
                            string sourcePath = "";
                            msgList = new List<Mime>();
                            msgheaderList = new List<clsMessageHeader>();
                            GetFile(tempFolderList);
                            string path1 = "";
                            if (tempFolderList.MessageHeaderList != null)
                            {
                                if (tempFolderList.MessageHeaderList.Count == 1)
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.FullPath;
                                }
                                // The same relative chain as in MSG mode, so exporting one tree in
                                // both formats into the same toPath gives matching directory
                                // trees.
                                string sOutPutFolder = toPath + "\\" + path1.Replace(SourceFolderPath, "");
                                sOutPutFolder = sOutPutFolder.Replace("\\\\", "\\");
                                Directory.CreateDirectory(sOutPutFolder);
                                try
                                {
                                    if (tempFolderList.MessageList.Count() > 0)
                                    {
                                        int countfile = tempFolderList.MessageList.Count();
                                        if (CountLabel.InvokeRequired)
                                            CountLabel.Invoke(new MethodInvoker(delegate { prgbarExport.Maximum = countfile; CountLabel.Text = @"Exporting Folder: " + sourcePath + @".."; }));
                                        else
                                        {
                                            prgbarExport.Maximum = countfile;
                                            CountLabel.Text = @"Exporting Folder: " + sourcePath + @"..";
                                        }
                                        if (countfile > 0)
                                        {
                                            int counti = 0;
                                            foreach (Mime tempMessage in tempFolderList.MessageList)
                                            {
                                                counti++;
                                                // The cut and the cancel are tested before any work
                                                // on the message, so the 31st message is never
                                                // built.
                                                if (SoftwareAs != @"TRIAL" && counti > 30)
                                                {
                                                    break;
                                                }
                                                if (isexport == 1)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    MimeEntity[] entities = tempMessage.MimeEntities;
                                                    var msg = new MapiMessage();
                                                    string subject = "";
                                                    if (entities != null)
                                                    {
                                                        try
                                                        {
                                                            GetMessageHeader(tempMessage, msg);
                                                            subject = tempMessage.MainEntity.Subject;
                                                            msg.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch
                                                        {

                                                        }

                                                        for (int attachmentCount = tempMessage.Attachments.Length, v = 0; v < attachmentCount; v++)
                                                        {
                                                            if (tempMessage.Attachments[v].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try
                                                                    {
                                                                        msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].DataEncoded);
                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            if (tempMessage.BodyHtml != null)
                                                            {
                                                                msg.SetBodyContent(tempMessage.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else if (tempMessage.BodyText != null)
                                                            {
                                                                // Contains is case-sensitive, so a body with
                                                                // "<TABLE" takes the plain-text path.
                                                                if (tempMessage.BodyText.Contains("<table"))
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.Rtf);
                                                                }
                                                                else
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.PlainText);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                int countSub = tempMessage.MimeEntities.Length;
                                                                if (countSub > 0)
                                                                {
                                                                    for (int Subcount = 0; Subcount < countSub; Subcount++)
                                                                    {
                                                                        MimeEntity subEn = tempMessage.MimeEntities[Subcount];
                                                                        if (subEn.Data != null)
                                                                        {
                                                                            byte[] bytes = subEn.Data;
                                                                            var str = GetStringFromBytes(bytes);
                                                                            msg.SetBodyContent(str, BodyContentType.Rtf);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    // Example: subject "Re: Q?" loses the colon, the
                                                    // space and the question mark to become "ReQ". The
                                                    // first such message is saved as "ReQ.eml", the next
                                                    // as "ReQ(2).eml".
                                                    string fileName = GetUniqueFileName(sOutPutFolder, msg.Subject, ".eml");
                                                    // DefaultEml makes Aspose write the MapiMessage as a
                                                    // MIME message, where the one-argument Save in MSG
                                                    // mode writes the Outlook message format.
                                                    msg.Save(sOutPutFolder + "\\" + fileName + ".eml", SaveOptions.DefaultEml);
                                                    if (lblProcess.InvokeRequired)
                                                        lblProcess.Invoke(new MethodInvoker(delegate { prgbarExport.Value = counti; lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @".."; }));
                                                    else
                                                        lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @"..";
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                else if (exportType == "HTML")
                {
                    // HTML mode: the same steps, saving each message with SaveOptions.DefaultHtml
                    // into a .html file.
                    foreach (clsFolderList tempFolderList in FolderList)
                    {
                        if (tempFolderList.TreeNode.Checked && isexport == 0)
                        {
                            string sourcePath = "";
                            msgList = new List<Mime>();
                            msgheaderList = new List<clsMessageHeader>();
                            // GetFile empties and recreates the shared temporary directory for
                            // each mbox folder, in this mode as in the others.
                            GetFile(tempFolderList);
                            string path1 = "";
                            if (tempFolderList.MessageHeaderList != null)
                            {
                                if (tempFolderList.MessageHeaderList.Count == 1)
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = SourceFolderPath;
                                    path1 = tempFolderList.TreeNode.FullPath;
                                }
                                string sOutPutFolder = toPath + "\\" + path1.Replace(SourceFolderPath, "");
                                sOutPutFolder = sOutPutFolder.Replace("\\\\", "\\");
                                Directory.CreateDirectory(sOutPutFolder);
                                try
                                {
                                    if (tempFolderList.MessageList.Count() > 0)
                                    {
                                        int countfile = tempFolderList.MessageList.Count();
                                        if (CountLabel.InvokeRequired)
                                            CountLabel.Invoke(new MethodInvoker(delegate { prgbarExport.Maximum = countfile; CountLabel.Text = @"Exporting Folder: " + sourcePath + @".."; }));
                                        else
                                        {
                                            prgbarExport.Maximum = countfile;
                                            CountLabel.Text = @"Exporting Folder: " + sourcePath + @"..";
                                        }
                                        if (countfile > 0)
                                        {
                                            int counti = 0;
                                            foreach (Mime tempMessage in tempFolderList.MessageList)
                                            {
                                                counti++;
                                                if (SoftwareAs != @"TRIAL" && counti > 30)
                                                {
                                                    break;
                                                }
                                                // A cancel during export leaves the files already
                                                // written in place. Only the remaining messages and
                                                // folders are skipped.
                                                if (isexport == 1)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    MimeEntity[] entities = tempMessage.MimeEntities;
                                                    var msg = new MapiMessage();
                                                    string subject = "";
                                                    if (entities != null)
                                                    {
                                                        try
                                                        {
                                                            GetMessageHeader(tempMessage, msg);
                                                            subject = tempMessage.MainEntity.Subject;
                                                            msg.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch
                                                        {

                                                        }

                                                        for (int attachmentCount = tempMessage.Attachments.Length, v = 0; v < attachmentCount; v++)
                                                        {
                                                            if (tempMessage.Attachments[v].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try
                                                                    {
                                                                        msg.Attachments.Add(tempMessage.Attachments[v].ContentDisposition_FileName, tempMessage.Attachments[v].DataEncoded);
                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            if (tempMessage.BodyHtml != null)
                                                            {
                                                                msg.SetBodyContent(tempMessage.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else if (tempMessage.BodyText != null)
                                                            {
                                                                if (tempMessage.BodyText.Contains("<table"))
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.Rtf);
                                                                }
                                                                else
                                                                {
                                                                    msg.SetBodyContent(tempMessage.BodyText, BodyContentType.PlainText);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                int countSub = tempMessage.MimeEntities.Length;
                                                                if (countSub > 0)
                                                                {
                                                                    for (int Subcount = 0; Subcount < countSub; Subcount++)
                                                                    {
                                                                        MimeEntity subEn = tempMessage.MimeEntities[Subcount];
                                                                        if (subEn.Data != null)
                                                                        {
                                                                            byte[] bytes = subEn.Data;
                                                                            var str = GetStringFromBytes(bytes);
                                                                            msg.SetBodyContent(str, BodyContentType.Rtf);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    // Numbering checks for .html files, matching the
                                                    // extension used in Save, so an existing "ReQ.html"
                                                    // leads to "ReQ(2).html".
                                                    string fileName = GetUniqueFileName(sOutPutFolder, msg.Subject, ".html");
                                                    // DefaultHtml selects Aspose's HTML output for the
                                                    // same MapiMessage built in the other modes.
                                                    msg.Save(sOutPutFolder + "\\" + fileName + ".html", SaveOptions.DefaultHtml);
                                                    if (lblProcess.InvokeRequired)
                                                        lblProcess.Invoke(new MethodInvoker(delegate { prgbarExport.Value = counti; lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @".."; }));
                                                    else
                                                        lblProcess.Text = @"ProcessSub No." + counti + @", Subject:" + subject + @"..";
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                // After a cancel the store is closed without the completion box, and Ok stays
                // disabled.
                if (isexport == 1)
                {
                    ReleaseStore();
                    return;
                }
                // Re-enabling Ok and the success box run together on the UI thread. Invoke waits
                // for the delegate, so the worker stays here until the box is dismissed and only
                // then calls ReleaseStore.
                if (btnOk.InvokeRequired)
                    btnOk.Invoke(new MethodInvoker(delegate { btnOk.Enabled = true; MessageBox.Show(@"Export completed successfully...", @"MBOX to PST Converter"); }));
                else
                {
                    btnOk.Enabled = true;
                    MessageBox.Show(@"Export completed successfully...", @"MBOX to PST Converter");
                }
                // Disposing closes the PST. In the file modes this run creates no PST, and a
                // failing Dispose is caught inside ReleaseStore.
                ReleaseStore();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads the bytes as text through a StreamReader, which assumes UTF-8 unless a byte-order
        /// mark names another encoding. Invalid UTF-8 sequences become replacement characters, and
        /// an empty array gives an empty string.
        /// </summary>
        private static string GetStringFromBytes(byte[] o)
        {
            using (MemoryStream ms = new MemoryStream(o))
            {
                using (StreamReader reader = new StreamReader(ms))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        // The subject without the characters that a file name can't hold, numbered when the folder has it already.
        private static string GetUniqueFileName(string folder, string subject, string extension)
        {
            // Drops control characters and space (0x00 to 0x20) and the characters " * / : < > ? \
            // | that Windows rejects in file names. Dots and all other characters stay.
            string name = Regex.Replace(subject, "[\\x00-\\x20\"*/:<>?\\\\|]", "");
            string fileName = name;
            // Tries the name, then name(2), name(3) and so on, until no file with that name and
            // extension is in the folder. An empty cleaned subject gives ".eml", then "(2).eml".
            // The check and the later save are separate steps, so the name is only known free at
            // the moment of the check.
            for (int copy = 2; File.Exists(folder + "\\" + fileName + extension); copy++)
            {
                fileName = name + "(" + copy + ")";
            }
            return fileName;
        }

        /// <summary>
        /// Copies addresses, subject and date from a LumiSoft Mime onto an Aspose MapiMessage. It
        /// visits every entity, not just the main one, so addresses from all parts are merged. Each
        /// address is cast to MailboxAddress, and one that fails the cast or the add is skipped on
        /// its own.
        /// </summary>
        public void GetMessageHeader(Mime tempmime, MapiMessage msg)
        {
            MimeEntity[] entities = tempmime.MimeEntities;
            if (entities != null)
            {
                for (int entityCount = entities.Length, E = 0; E < entityCount; E++)
                {
                    // Each From address overwrites the sender, so the last From address across all
                    // entities becomes SenderName and SenderEmailAddress.
                    if (entities[E].From != null)
                    {
                        try
                        {
                            for (int fromCount = entities[E].From.Count, F = 0; F < fromCount; F++)
                            {
                                if (entities[E].From[F] != null)
                                {
                                    try
                                    {
                                        var fadd = (MailboxAddress)entities[E].From[F];
                                        if (fadd != null)
                                        {
                                            // An empty display name falls back to the address for
                                            // SenderName. Only "" is tested, so a null display
                                            // name is kept as null. The address always goes to
                                            // SenderEmailAddress.
                                            if (fadd.DisplayName != "")
                                                msg.SenderName = fadd.DisplayName;
                                            else msg.SenderName = fadd.EmailAddress;
                                            msg.SenderEmailAddress = fadd.EmailAddress;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[E].Cc != null)
                    {
                        try
                        {
                            for (int ccCount = entities[E].Cc.Count, F = 0; F < ccCount; F++)
                            {
                                if (entities[E].Cc[F] != null)
                                {
                                    try
                                    {
                                        var fadd = (MailboxAddress)entities[E].Cc[F];
                                        if (fadd != null)
                                        {
                                            // Recipients are added in Cc, Bcc, To order per
                                            // entity. An address that appears in several entities
                                            // is added once for each.
                                            msg.Recipients.Add(fadd.EmailAddress, fadd.DisplayName, MapiRecipientType.MAPI_CC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (entities[E].Bcc != null)
                    {
                        try
                        {
                            for (int bccCount = entities[E].Bcc.Count, F = 0; F < bccCount; F++)
                            {
                                if (entities[E].Bcc[F] != null)
                                {
                                    try
                                    {
                                        var fadd = (MailboxAddress)entities[E].Bcc[F];
                                        if (fadd != null)
                                        {
                                            msg.Recipients.Add(fadd.EmailAddress, fadd.DisplayName, MapiRecipientType.MAPI_BCC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[E].To != null)
                    {
                        try
                        {
                            for (int toCount = entities[E].To.Count, F = 0; F < toCount; F++)
                            {
                                if (entities[E].To[F] != null)
                                {
                                    try
                                    {
                                        var fadd = (MailboxAddress)entities[E].To[F];
                                        if (fadd != null)
                                        {
                                            msg.Recipients.Add(fadd.EmailAddress, fadd.DisplayName, MapiRecipientType.MAPI_TO);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Later entities with a subject replace earlier ones, so the last non-null
                    // subject wins.
                    if (entities[E].Subject != null)
                    {
                        msg.Subject = entities[E].Subject;
                    }
                }
                // Both times come from the main entity's Date. They are set inside the null check
                // on the entity array, so a message without entities gets no dates.
                msg.DeliveryTime = tempmime.MainEntity.Date;
                msg.ClientSubmitTime = tempmime.MainEntity.Date;
            }
        }

        /// <summary>
        /// Removes every "Inbox" substring and one fixed token from the path. "Inbox" is removed
        /// anywhere, so "Work\InboxOld" becomes "Work\Old".
        /// </summary>
        private string RefineFolderPath(string sourceData)
        {
            sourceData = sourceData.Replace("Inbox", "");
            return sourceData.Replace("01EE003D", string.Empty);
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// Writes the whole array to the file, creating it or truncating an existing one, and
        /// returns true. On any exception it prints the exception to the console and returns false.
        /// </summary>
        public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            try
            {
                // Open file for writing
                System.IO.FileStream _FileStream =
                   new System.IO.FileStream(_FileName, System.IO.FileMode.Create,
                                            System.IO.FileAccess.Write);
                // Writes a block of bytes to this stream using data from
                // a byte array.
                _FileStream.Write(_ByteArray, 0, _ByteArray.Length);
                // close file stream
                _FileStream.Close();
                return true;
            }
            catch (Exception _Exception)
            {
                // Error
                Console.WriteLine("Exception caught in process: {0}",
                                  _Exception.ToString());
            }
            // error occured, return false
            return false;
        }
        /// <summary>
        /// Walks the PST from the root along the path parts. At each part it steps into a child
        /// whose display name matches, or creates one when none does. It then stores the last
        /// folder in destinationFolder and returns that folder's full path. Example:
        /// "\Archive\Work" splits into "", "Archive" and "Work", so up to three levels are matched
        /// or created. Folders created here get no class argument.
        /// </summary>
        public string initFolder(string FolderPath)
        {
            try
            {
                // The path is split on the directory separator, the backslash on Windows, which is
                // also the TreeView's default path separator.
                string[] folderParts = FolderPath.Split(System.IO.Path.DirectorySeparatorChar);
                // RootFolder is read before the loop's null test, so a null destPST throws here.
                // The outer catch takes it, and destinationFolder is left unchanged.
                FolderInfo rootfolder = destPST.RootFolder;
                foreach (string folderName in folderParts)
                {
                    if (destPST != null)
                    {
                        // A failure on one part is swallowed and the walk goes on from the last
                        // folder reached, so later parts may be created one level higher.
                        try
                        {
                            IEnumerable<FolderInfo> myFolders = rootfolder.EnumerateFolders();
                            bool isfound = false;
                            // When several children share the name, each match reassigns
                            // rootfolder, so the last one enumerated is used. myFolders came from
                            // the parent, so the reassignment does not change what is being
                            // enumerated.
                            foreach (FolderInfo tempFolder in myFolders)
                            {
                                if (tempFolder.DisplayName == folderName)
                                {
                                    isfound = true;
                                    rootfolder = tempFolder;
                                }
                            }
                            if (!isfound)
                            {
                                rootfolder = rootfolder.AddSubFolder(folderName);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                this.destinationFolder = rootfolder;
            }
            catch
            {

            }
            // After a failed walk, destinationFolder may still be the folder from an earlier call,
            // and the returned path then describes that folder.
            return destinationFolder.RetrieveFullPath();
        }
        /// <summary>
        /// Makes sure the folder chain exists in destPST, creating missing folders with a class
        /// string. FolderType first maps known English and Arabic-script folder names to "CP-..."
        /// values, and anything else passes through unchanged. Only when FolderType is empty does
        /// each newly created part pick a class from its own name, defaulting to "CP-Inbox". The
        /// return value is the root's full path, not the path of a created folder.
        /// </summary>
        public string AddFolder(string folderPath, string FolderType)
        {
            string[] folderParts = folderPath.Split(System.IO.Path.DirectorySeparatorChar);
            if (FolderType == @"Inbox" || FolderType == @"إنبوكس (Inbox)")
            {
                FolderType = "CP-Inbox";
            }
            else if (FolderType == @"Calendar" || FolderType == @"التقويم")
            {
                FolderType = "CP-Calendar";
            }
            else if (FolderType == @"Sent" || FolderType == @"الرسائل المرسلة (Sent)")
            {
                FolderType = "CP-Sent";
            }
            else if (FolderType == @"سلة المحذوفات" || FolderType == @"Trash / Recycle Bin")
            {
                FolderType = "CP-Trash";
            }
            else if (FolderType == @"Outbox" || FolderType == @"علبة الصادر")
            {
                FolderType = "CP-Outbox";
            }
            // destPST must already be open. RootFolder is read before the loop's null test, so a
            // null destPST throws to the caller.
            FolderInfo parentFolder = destPST.RootFolder;
            foreach (string folderName in folderParts)
            {
                if (destPST != null)
                {
                    try
                    {
                        IEnumerable<FolderInfo> myFolders = parentFolder.EnumerateFolders();
                        bool isfound = false;
                        foreach (FolderInfo tempFolder in myFolders)
                        {
                            if (tempFolder.DisplayName == folderName)
                            {
                                isfound = true;
                                parentFolder = tempFolder;
                            }
                        }
                        if (!isfound)
                        {
                            // Once set here, FolderType is kept for all later parts in this call,
                            // since it is not reset per part. A chain whose first missing part
                            // maps to "CP-Outbox" gives every later new part "CP-Outbox" too.
                            if (FolderType == "")
                            {
                                if (folderName == "Root - Mailbox")
                                {
                                    FolderType = "CP-Inbox";
                                }
                                else if (folderName == "علبة الصادر")
                                {
                                    FolderType = "CP-Outbox";
                                }
                                else if (folderName == "إنبوكس (Inbox)")
                                {
                                    FolderType = "CP-Inbox";
                                }
                                else if (folderName == "التقويم")
                                {
                                    FolderType = "CP-Calendar";
                                }
                                else if (folderName == "سلة المحذوفات")
                                {
                                    FolderType = "CP-Trash";
                                }
                                else if (folderName == "الرسائل المرسلة (Sent)")
                                {
                                    FolderType = "CP-Sent";
                                }
                                else
                                {
                                    FolderType = "CP-Inbox";
                                }
                            }
                            // New folders get FolderType as the second AddSubFolder argument. An
                            // existing folder with the same name is reused without changing its
                            // type.
                            parentFolder = parentFolder.AddSubFolder(folderName, FolderType);

                        }
                    }
                    catch
                    {
                    }
                }
            }
            return destPST.RootFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Builds a LumiSoft MIME message from flat strings and writes it to filePath, returning
        /// filePath whether or not the write succeeded. Address fields are ';'-separated lists.
        /// date is read by DateTime.Parse in the current culture, attachments is a list of file
        /// paths, and bodyFormat "PlainText" or "HTML" picks the body part type. Each section has
        /// its own catch, so a bad address list or attachment drops only that section.
        /// </summary>
        private string ExpData(string filePath, string sourceFile, string body, string bodyFormat, string attachments, string from, string to, string cc, string bcc, string date, string subject)
        {
            string attpath = "";
            try
            {
                Mime mmg = new Mime();

                MimeEntity mm = mmg.MainEntity;
                mm.To = new AddressList();

                to.Trim();
                if (to != "")
                {
                    try
                    {
                        string[] emailarry;
                        // Splitting on ';' yields empty pieces for doubled or trailing semicolons,
                        // and those are skipped below. Example: "one;two;" gives "one", "two" and
                        // an empty piece.
                        emailarry = Regex.Split(to, @";");
                        foreach (string onestring in emailarry)
                        {
                            if (onestring != "")
                            {
                                string[] emailAndName;
                                emailAndName = Regex.Split(onestring, ";;");
                                int lengthArray = 0;
                                string email = "";
                                string name = "";
                                lengthArray = emailAndName.Length;
                                if (lengthArray == 1)
                                {
                                    mm.To.Add(new MailboxAddress(onestring));
                                }
                                else if (lengthArray > 1)
                                {
                                    email = emailAndName[0];
                                    name = emailAndName[1];
                                    name = name.Replace("'", "");
                                    if (email == name)
                                    {
                                        mm.To.Add(new MailboxAddress(email));
                                    }
                                    else
                                    {
                                        mm.To.Add(new MailboxAddress(email, name));
                                    }
                                }

                            }
                        }
                    }
                    catch
                    {

                    }
                }
                if (from != "")
                {
                    try
                    {
                        mm.From = new AddressList();
                        from.Trim();
                        string[] emailarry;
                        emailarry = Regex.Split(from, @";");
                        foreach (string onestring in emailarry)
                        {
                            if (onestring != "")
                            {
                                string[] emailAndName;
                                emailAndName = Regex.Split(onestring, ";;");
                                int lengthArray = 0;
                                lengthArray = emailAndName.Length;
                                if (lengthArray == 1)
                                {
                                    mm.From.Add(new MailboxAddress(onestring));
                                }
                                else
                                {
                                    string email = "";
                                    string name = "";
                                    if (lengthArray > 1)
                                    {
                                        email = emailAndName[0];
                                        name = emailAndName[1];
                                        name = name.Replace("'", "");
                                    }
                                    if (email == name)
                                    {
                                        mm.From.Add(new MailboxAddress(email));

                                    }
                                    else
                                    {
                                        mm.From.Add(new MailboxAddress(email, name));
                                    }
                                }

                            }
                        }
                    }
                    catch
                    {

                    }
                }
                if (cc != "")
                {
                    try
                    {
                        mm.Cc = new AddressList();
                        cc.Trim();
                        string[] emailarry;
                        emailarry = Regex.Split(cc, @";");
                        foreach (string onestring in emailarry)
                        {
                            if (onestring != "")
                            {
                                string[] emailAndName;
                                emailAndName = Regex.Split(onestring, ";;");
                                int lengthArray = 0;
                                lengthArray = emailAndName.Length;
                                if (lengthArray == 1)
                                {
                                    mm.Cc.Add(new MailboxAddress(onestring));
                                }
                                else
                                {
                                    string email = "";
                                    string name = "";
                                    if (lengthArray > 1)
                                    {
                                        email = emailAndName[0];
                                        name = emailAndName[1];
                                        name = name.Replace("'", "");
                                    }
                                    if (email == name)
                                    {
                                        mm.Cc.Add(new MailboxAddress(email));
                                    }
                                    else
                                    {
                                        mm.Cc.Add(new MailboxAddress(email, name));
                                    }
                                }

                            }
                        }
                    }
                    catch
                    {

                    }
                }
                if (bcc != "")
                {
                    try
                    {
                        mm.Bcc = new AddressList();
                        bcc.Trim();
                        string[] emailarry;
                        emailarry = Regex.Split(bcc, @";");
                        foreach (string onestring in emailarry)
                        {
                            if (onestring != "")
                            {
                                string[] emailAndName;
                                emailAndName = Regex.Split(onestring, ";;");
                                int lengthArray = 0;
                                lengthArray = emailAndName.Length;
                                if (lengthArray == 1)
                                {
                                    mm.Bcc.Add(new MailboxAddress(onestring));
                                }
                                else
                                {
                                    string email = "";
                                    string name = "";
                                    if (lengthArray > 1)
                                    {
                                        email = emailAndName[0];
                                        name = emailAndName[1];
                                        name = name.Replace("'", "");
                                    }
                                    if (email == name)
                                    {
                                        mm.Bcc.Add(new MailboxAddress(email));
                                    }
                                    else
                                    {
                                        mm.Bcc.Add(new MailboxAddress(email, name));
                                    }
                                }

                            }
                        }
                    }
                    catch
                    {

                    }
                }
                // A date string that DateTime.Parse cannot read leaves Date unset rather than
                // failing the message.
                if (date != null && date != "")
                {
                    try
                    {
                        mm.Date = DateTime.Parse(date);
                    }
                    catch
                    {

                    }

                }
                if (subject != null)
                {
                    mm.Subject = subject;
                }

                try
                {
                    // Multipart/mixed so that attachments and body can both be child parts.
                    // Attachments are added first, so the body is the last child.
                    mm.ContentType = MediaType_enum.Multipart_mixed;
                    if (attachments != "")
                    {
                        string[] atarr;
                        // The pattern splits on "<|" and on ">". Example: "x\a.txt<|y\b.pdf>"
                        // gives "x\a.txt", "y\b.pdf" and an empty piece, which is skipped.
                        atarr = System.Text.RegularExpressions.Regex.Split(attachments, @"<[|]|>");
                        foreach (string oneatt in atarr)
                        {
                            if (oneatt != "")
                            {
                                // Only the file name becomes the attachment name. The full path is
                                // what DataFromFile reads.
                                attpath = System.IO.Path.GetFileName(oneatt);
                                MimeEntity newatt = mm.ChildEntities.Add();
                                newatt.ContentType = MediaType_enum.Application_octet_stream;
                                newatt.ContentDisposition = ContentDisposition_enum.Attachment;
                                newatt.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                                newatt.ContentDisposition_FileName = attpath;
                                // A file that cannot be read throws here. Through the shared
                                // catch, it also stops all attachments after it.
                                newatt.DataFromFile(oneatt);
                            }
                        }
                    }
                }
                catch
                {

                }
                try
                {
                    // The body part is added even when bodyFormat is neither "PlainText" nor
                    // "HTML", which leaves an empty child part.
                    MimeEntity bodyEntity = mm.ChildEntities.Add();
                    if (bodyFormat == @"PlainText")
                    {
                        bodyEntity.ContentType = MediaType_enum.Text_plain;
                        bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        bodyEntity.DataText = body;
                    }
                    else if (bodyFormat == @"HTML")
                    {
                        bodyEntity.ContentType = MediaType_enum.Text_html;
                        bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        bodyEntity.DataText = body;
                    }
                }
                catch
                {

                }

                // Written even when some sections failed, so a partly filled message still reaches
                // the file.
                mmg.ToFile(filePath);
            }
            catch
            {

            }
            return filePath;
        }

        /// <summary>
        /// Reads the whole file one character at a time as UTF-8, or in the encoding a byte-order
        /// mark names, and drops NUL characters. Example: text "a", NUL, "b" returns "ab".
        /// </summary>
        private static string ReadFileText(string filePath)
        {
            StreamReader reader;
            string text = "";
            char character;
            int position = 0;
            reader = new StreamReader(filePath, Encoding.UTF8, true);
            do
            {
                character = (char)reader.Read();
                // System.Convert is spelled out because this class has its own method named
                // Convert.
                if (System.Convert.ToInt32(character) != 0)
                {
                    text = text + character;
                }
                position++;
            } while (!reader.EndOfStream);
            reader.Close();
            reader.Dispose();
            return text;
        }

        /// <summary>
        /// Turns HTML into rough plain text using string and regex replacements. Break tags and
        /// &amp;nbsp; are replaced first, then tags are stripped and &amp;lt; and &amp;gt; are
        /// decoded. The final loop runs as many passes as the text has characters, each pass
        /// replacing and stripping fixed character sequences that grow by one character.
        /// </summary>
        public static string ConvertHtmlToText(string source)
        {
            // Example: "<p>Hi<br>there</p>" first becomes "<p>Hi", newline, "there</p>"; the tag
            // strip below then leaves "Hi", newline, "there".
            var result = source.Replace("<br />", Environment.NewLine).Replace("<br>", Environment.NewLine);

            result = result.Replace("&nbsp;", " ");

            result = result.Replace(@"<style([\s\S]*?)</style>", string.Empty);
            // The pattern is lazy and its alternation includes \n, so each tag, even one spread
            // over several lines, is removed up to its first '>'.
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<(.|\n)*?>", string.Empty);

            result = System.Text.RegularExpressions.Regex.Replace(result, @"</(div|tr|td|th|blockquote|li|dd|dt)( [^>]*)?>", Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<(div|table|tr|blockquote|dl|ol|ul)( [^>]*)?>", Environment.NewLine + Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<(td|th)( [^>]*)?>", "\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result, @"<(div|table|tr|blockquote|dl|ol|ul)( [^>]*)? />", Environment.NewLine + Environment.NewLine);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<(br|dd|dt|li|p|h1|h2|h3|h4|h5)( [^>]*)? />", Environment.NewLine);

            result = System.Text.RegularExpressions.Regex.Replace(result, @"</p( [^>]*)?>", Environment.NewLine + Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<p( [^>]*)?>", Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result, @"</h(1|2|3|4|5)( [^>]*)?>", Environment.NewLine + Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<h(1|2|3|4|5)( [^>]*)?>", Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // Only &lt; and &gt; are decoded; other entities such as &amp; stay as written.
            result = System.Text.RegularExpressions.Regex.Replace(result, @"&lt;", "<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"&gt;", ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<br( [^>]*)?>", Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            result = System.Text.RegularExpressions.Regex.Replace(result, @"<br( [^>]*)? />", Environment.NewLine, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result, @"<(.|\n)*?>", string.Empty);

            string spaceForUnusualChar = " ";
            string removeExtraStripChar = @"​";
            for (var i = 0; i < result.Length; i++)
            {
                result = result.Replace(spaceForUnusualChar, " ");
                result = result.Replace(removeExtraStripChar, string.Empty);
                spaceForUnusualChar += "​";
                removeExtraStripChar += "​";
            }

            return result;
        }

        /// <summary>
        /// Deletes each of ; / : * ? " &lt; &gt; | &amp; # @ ! $ and the apostrophe. Backslash,
        /// spaces and dots stay. Example: "Re: Q&amp;A!" becomes "Re QA".
        /// </summary>
        public string RemoveSpecialCharacters(string str)
        {
            return Regex.Replace(str, "[;\\/:*?\"<>|&#@!$']", "", RegexOptions.Compiled);
        }

        /// <summary>
        /// Base64 text to a UTF-8 string. Input that is not valid Base64 throws FormatException to
        /// the caller. Example: "SGk=" gives "Hi".
        /// </summary>
        private string DecodeFrom64(string encodedData)
        {
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            return System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
        }
        /// <summary>
        /// Returns "_" for null; otherwise casts value to an object array and returns its first
        /// element as text. A value that is not an object[] throws InvalidCastException, an empty
        /// array IndexOutOfRangeException, and a null first element NullReferenceException.
        /// </summary>
        private static string Convert(object value)
        {
            if (value == null)
                return "_";

            return ((object[])value)[0].ToString();
        }
        /// <summary>
        /// Depth-first search by FullPath. A node is tested before its children, and its whole
        /// subtree before its next sibling, so the first match in display order is returned; null
        /// when nothing matches. FullPath uses the TreeView's PathSeparator, so path must be
        /// written with that separator.
        /// </summary>
        public TreeNode GetNodeFromPath(TreeNodeCollection nodes, string path)
        {
            TreeNode result = null;
            foreach (TreeNode n in nodes)
            {
                if (n.FullPath == path)
                {
                    return n;
                }
                if (n.Nodes.Count > 0)
                {
                    result = GetNodeFromPath(n.Nodes, path);
                }
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
        #endregion

        #region Control Events

        /// <summary>
        /// Like the other radio handlers, it stores a value that btnOk_Click replaces from the
        /// combo box before the worker starts.
        /// </summary>
        private void radMSGtoEML_CheckedChanged(object sender, EventArgs e)
        {
            exportType = ".msg";
        }

        /// <summary>
        /// A new dialog each time, so it opens without the last choice preselected. Cancelling
        /// keeps the previous toPath.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                toPath = dialog.SelectedPath;
                // The text box is disabled in the designer, so on this form Browse is the only way
                // to set the destination.
                txtExportPath.Text = toPath;
            }
        }

        /// <summary>
        /// Builds toPath\&lt;DestinationStoreName&gt;.pst. If that file exists, it appends
        /// DateTime.Now in the current culture's default format with ':', '\', ' ' and '/' removed.
        /// Example: a time part "10:15:30" contributes "101530". Characters such as '.' or '-' that
        /// some cultures use in dates are kept. The SelectedFolder argument does not enter the
        /// path.
        /// </summary>
        public string getPSTPath(string SelectedFolder)
        {
            string pstPath = toPath + "\\" + DestinationStoreName + ".pst";
            if (File.Exists(pstPath))
            {
                string timeStamp;
                DateTime now = DateTime.Now;
                timeStamp = now.ToString();
                timeStamp = timeStamp.Replace(":", "");
                timeStamp = timeStamp.Replace("\\", "");
                timeStamp = timeStamp.Replace(" ", "");
                timeStamp = timeStamp.Replace("/", "");
                pstPath = toPath + "\\" + DestinationStoreName + timeStamp + ".pst";
            }
            return pstPath;
        }

        /// <summary>
        /// LoadData tests for "HTML", and btnOk_Click replaces this value with that one when HTML
        /// File is chosen.
        /// </summary>
        private void radHTML_CheckedChanged(object sender, EventArgs e)
        {
            exportType = ".html";
        }

        /// <summary>
        /// LoadData has branches only for ".pst", ".msg", ".eml" and "HTML". btnOk_Click replaces
        /// this value with one of those before the worker starts.
        /// </summary>
        private void radXML_CheckedChanged(object sender, EventArgs e)
        {
            exportType = ".xml";
        }

        private void radPST_CheckedChanged(object sender, EventArgs e)
        {
            exportType = ".pst";
        }

        /// <summary>
        /// Same as the other handlers: the value holds only until Ok maps the combo box choice.
        /// </summary>
        private void radMBOX_CheckedChanged(object sender, EventArgs e)
        {
            exportType = ".mbox";
        }

        /// <summary>
        /// After confirmation, sets isexport so that LoadData and GetFile stop at their next check,
        /// then closes the form. Close does not wait for the worker. The worker sees the flag after
        /// its current message and calls ReleaseStore without the success box.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(@"Do you want to stop the export?", @"Stop Export", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                isexport = 1;
                try
                {
                    // Any exception from the thread check is caught, so Close below still runs.
                    if (thread.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString() && thread != null)
                    {
                        thread.Suspend();
                        startdelegate = null;
                    }
                }
                catch
                {

                }
                // Closing also raises FormClosing, which sets the flag again.
                this.Close();
            }
        }

        private void ExportOSTtoPSTData_Load(object sender, EventArgs e)
        {
            // FindStringExact gives the index of "EML File" (1 in the designer's list), so EML is
            // preselected. If the text were not in the list it would return -1, select nothing,
            // and Ok would map the empty text to ".pst".
            cmbPSTVersion.SelectedIndex = cmbPSTVersion.FindStringExact("EML File");
            DestinationStoreName = "Converted PST";
        }
        /// <summary>
        /// Creates a Unicode-format PST at Path, or opens the existing file for writing, and keeps
        /// it in destPST for the folder methods. With a non-empty store name, it renames the store
        /// and adds predefined folders with the given display names.
        /// </summary>
        public void CreatePST(string Path, string PSTStoreName)
        {
            if (!File.Exists(Path))
                destPST = PersonalStorage.Create(Path, FileFormatVersion.Unicode);
            else
                destPST = PersonalStorage.FromFile(Path, true);

            if (PSTStoreName != "")
            {
                destPST.Store.ChangeDisplayName(PSTStoreName);
                // The predefined folders share one try, so the first one that throws stops the
                // rest from being created.
                try
                {
                    destPST.CreatePredefinedFolder("إنبوكس (Inbox)", StandardIpmFolder.Inbox);
                    destPST.CreatePredefinedFolder("علبة الصادر", StandardIpmFolder.Outbox);
                    destPST.CreatePredefinedFolder("التقويم", StandardIpmFolder.Appointments);
                    destPST.CreatePredefinedFolder("Root - Mailbox", StandardIpmFolder.IpmSubtree);
                    destPST.CreatePredefinedFolder("الرسائل المرسلة (Sent)", StandardIpmFolder.SentItems);
                    destPST.CreatePredefinedFolder("سلة المحذوفات", StandardIpmFolder.DeletedItems);
                    destPST.CreatePredefinedFolder("سجل المعاملات", StandardIpmFolder.Journal);
                }
                catch
                {

                }
            }
        }


        /// <summary>
        /// Disposes destPST, closing the PST file. Any exception, including one from a null
        /// destPST, is swallowed. destPST keeps its reference afterwards, so a later call disposes
        /// the same object again.
        /// </summary>
        public void ReleaseStore()
        {
            try
            {
                destPST.Dispose();
            }
            catch
            {

            }
        }

        #region GetData from outlook file
        /// <summary>
        /// GetFile gets the MIME objects from the input folder or mailbox file
        /// </summary>
        /// <param name="folderInfo"></param>
        private void GetFile(clsFolderList folderInfo)
        {
            try
            {
                // A node path that names a directory is read as a folder of .eml files, and any
                // other path is opened as an mbox text file. The node's FullPath must therefore be
                // a real file system path.
                if (Directory.Exists(folderInfo.TreeNode.FullPath))
                {
                    if (CountLabel.InvokeRequired)
                        lblProcess.Invoke(new MethodInvoker(delegate { CountLabel.Text = "Loading File:" + folderInfo.TreeNode.FullPath + ".."; }));
                    else
                        CountLabel.Text = "Loading File:" + folderInfo.TreeNode.FullPath + "..";
                    DirectoryInfo directory = new DirectoryInfo(folderInfo.TreeNode.FullPath);

                    // The lists are stored on folderInfo only when the directory has files, so an
                    // empty directory leaves the entry's MessageList and MessageHeaderList as they
                    // were.
                    if (directory.GetFiles().Count() > 0)
                    {
                        int _counts = 0;
                        int counts = directory.GetFiles().Count();
                        if (counts > 0)
                        {
                            _counts = 0;
                            foreach (FileInfo item in directory.GetFiles())
                            {
                                string ext = item.Extension;

                                // The extension comparison is case-sensitive, so ".EML" files are
                                // passed over, along with every other extension.
                                if (ext == @".eml" && isexport == 0)
                                {
                                    try
                                    {
                                        MimeEntity[] tempattEntity = null;
                                        // A file that fails to parse throws here and is skipped by
                                        // the catch below before anything is added, so msgList and
                                        // msgheaderList stay the same length.
                                        Mime tmpmim = Mime.Parse(item.FullName);
                                        msgList.Add(tmpmim);
                                        clsMessageHeader tmpheader = new clsMessageHeader();
                                        string From = "";
                                        string Cc = "";
                                        string Bcc = "";
                                        string subject = "";
                                        string To = "";
                                        string Time = "";
                                        tempattEntity = tmpmim.MimeEntities;
                                        if (tempattEntity != null)
                                        {
                                            for (int count = tempattEntity.Length, E = 0; E < count; E++)
                                            {
                                                if (tempattEntity[E].From != null)
                                                {
                                                    try
                                                    {
                                                        for (int fromCount = tempattEntity[E].From.Count, F = 0; F < fromCount; F++)
                                                        {
                                                            if (tempattEntity[E].From[F] != null)
                                                            {
                                                                try
                                                                {
                                                                    var fadd = (MailboxAddress)tempattEntity[E].From[F];
                                                                    if (fadd != null)
                                                                    {
                                                                        // Addresses are joined with a trailing ';' each, so
                                                                        // two senders give "first;second;". Only the From
                                                                        // string is stored in the header row.
                                                                        From = From + fadd.MailboxString + ";";
                                                                    }
                                                                }
                                                                catch (Exception)
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                                if (tempattEntity[E].Cc != null)
                                                {
                                                    try
                                                    {
                                                        for (int ccCount = tempattEntity[E].Cc.Count, F = 0; F < ccCount; F++)
                                                        {
                                                            if (tempattEntity[E].Cc[F] != null)
                                                            {
                                                                try
                                                                {

                                                                    var fadd = (MailboxAddress)tempattEntity[E].Cc[F];
                                                                    if (fadd != null)
                                                                    {
                                                                        Cc = Cc + fadd.MailboxString + ";";
                                                                    }
                                                                }
                                                                catch (Exception)
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                                if (tempattEntity[E].Bcc != null)
                                                {
                                                    try
                                                    {
                                                        for (int bccCount = tempattEntity[E].Bcc.Count, F = 0; F < bccCount; F++)
                                                        {
                                                            if (tempattEntity[E].Bcc[F] != null)
                                                            {
                                                                try
                                                                {
                                                                    var fadd = (MailboxAddress)tempattEntity[E].Bcc[F];
                                                                    if (fadd != null)
                                                                    {
                                                                        Bcc = Bcc + fadd.MailboxString + ";";
                                                                    }
                                                                }
                                                                catch (Exception)
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                                if (tempattEntity[E].To != null)
                                                {
                                                    try
                                                    {
                                                        for (int toCount = tempattEntity[E].To.Count, F = 0; F < toCount; F++)
                                                        {
                                                            if (tempattEntity[E].To[F] != null)
                                                            {
                                                                try
                                                                {
                                                                    var fadd = (MailboxAddress)tempattEntity[E].To[F];
                                                                    if (fadd != null)
                                                                    {
                                                                        To = To + fadd.MailboxString + ";";
                                                                    }

                                                                }
                                                                catch (Exception)
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                                if (tempattEntity[E].Subject != null)
                                                {
                                                    subject = tempattEntity[E].Subject;
                                                }
                                            }
                                            // The date comes from the main entity only and is set
                                            // inside the null check, so a message with no entities
                                            // keeps Time empty.
                                            Time = tmpmim.MainEntity.Date.ToString();
                                        }
                                        tmpheader.Att = false;
                                        // A message counts as having attachments when any
                                        // attachment part has a Content-Disposition file name. The
                                        // mbox branch also accepts a Content-Type name.
                                        for (int attachmentCount = tmpmim.Attachments.Length, v = 0; v < attachmentCount; v++)
                                        {
                                            if (tmpmim.Attachments[v].ContentDisposition_FileName != null)
                                            {
                                                tmpheader.Att = true;
                                            }
                                        }
                                        // no is the zero-based position among parsed messages.
                                        // Failed files do not advance it, so the numbers stay
                                        // contiguous.
                                        tmpheader.no = _counts;
                                        tmpheader.Date = Time;
                                        tmpheader.From = From;
                                        tmpheader.Subject = subject;
                                        msgheaderList.Add(tmpheader);
                                        _counts++;
                                        if (CountLabel.InvokeRequired)
                                            lblProcess.Invoke(new MethodInvoker(delegate { lblProcess.Text = "Loading Messages:" + subject + ".."; }));
                                        else
                                            lblProcess.Text = "Loading Messages:" + subject + "..";
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // These are the same list objects as msgList and msgheaderList, which
                            // LoadData replaced just before this call.
                            folderInfo.MessageList = msgList;
                            folderInfo.MessageHeaderList = msgheaderList;
                        }
                    }
                }
                else
                {
                    // mbox branch: the file is split into messages at lines starting with "From ".
                    // Each message is written to a numbered temporary .eml file, parsed back with
                    // Mime.Parse, and added along with its header row.
                    StreamReader streamReader = File.OpenText(folderInfo.TreeNode.FullPath);
                    string line = null;
                    bool firstLine = true;
                    if (CountLabel.InvokeRequired)
                        lblProcess.Invoke(new MethodInvoker(delegate { CountLabel.Text = "Loading File:" + folderInfo.TreeNode.FullPath + ".."; }));
                    else
                        CountLabel.Text = "Loading File:" + folderInfo.TreeNode.FullPath + "..";
                    // A temporary directory shared by every folder and run. It is emptied with
                    // DeleteTemp and recreated before each mbox file is split.
                    string toDirectory = Path.GetTempPath() + @"PSTSplit_Temp\";
                    if (Directory.Exists(toDirectory))
                    {
                        DeleteTemp(toDirectory);
                    }
                    Directory.CreateDirectory(toDirectory);
                    StringBuilder sb = new StringBuilder();
                    int _counts = 0;
                    clsMessageHeader tmpheader = null;
                    // Stops between lines once a cancel is requested. Messages gathered so far are
                    // still stored on folderInfo after the loop.
                    while (!streamReader.EndOfStream && isexport == 0)
                    {
                        line = streamReader.ReadLine();
                        // A message ends at the next "From " line or at the last line of the file.
                        // Example with lines "From a", "x", "From b", "y": "From a" is buffered as
                        // the first line, then "x"; "From b" flushes those two as 0000.eml; "y",
                        // being the last line, is appended and flushed as 0001.eml. The "From "
                        // line that triggers a flush is not added to the next buffer.
                        if (line.StartsWith("From ") || streamReader.EndOfStream)
                        {
                            if (!firstLine)
                            {
                                if (!line.StartsWith("From "))
                                {
                                    sb.AppendLine(line);
                                }
                                string msg = sb.ToString();
                                // Four-digit zero-padded number, so message 7 is written as
                                // 0007.eml. From 10000 on, the number simply grows wider.
                                string fnum = _counts.ToString("0000");
                                string fullfile = toDirectory + fnum + ".eml";
                                // WriteAllText writes UTF-8 without a byte-order mark and replaces
                                // any file of the same name.
                                System.IO.File.WriteAllText(fullfile, msg);
                                string From = "";
                                string To = "";
                                string Cc = "";
                                string Bcc = "";
                                string subject = "";
                                string Time = "";
                                Mime tmpmim;
                                try
                                {
                                    tmpmim = Mime.Parse(fullfile);
                                }
                                catch
                                {
                                    // On a parse failure the buffer is cleared and the counter is
                                    // not advanced, so the next message reuses and overwrites the
                                    // same temporary file name.
                                    sb.Remove(0, sb.Length);
                                    continue;
                                }
                                msgList.Add(tmpmim);
                                tmpheader = new clsMessageHeader();
                                MimeEntity[] tempattEntity = tmpmim.MimeEntities;
                                if (tempattEntity != null)
                                {
                                    for (int count = tempattEntity.Length, E = 0; E < count; E++)
                                    {
                                        if (tempattEntity[E].From != null)
                                        {
                                            try
                                            {
                                                for (int fromCount = tempattEntity[E].From.Count, F = 0; F < fromCount; F++)
                                                {
                                                    if (tempattEntity[E].From[F] != null)
                                                    {
                                                        try
                                                        {
                                                            var fadd = (MailboxAddress)tempattEntity[E].From[F];
                                                            if (fadd != null)
                                                            {
                                                                From = From + fadd.MailboxString + ";";
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        if (tempattEntity[E].Cc != null)
                                        {
                                            try
                                            {
                                                for (int ccCount = tempattEntity[E].Cc.Count, F = 0; F < ccCount; F++)
                                                {
                                                    if (tempattEntity[E].Cc[F] != null)
                                                    {
                                                        try
                                                        {

                                                            var fadd = (MailboxAddress)tempattEntity[E].Cc[F];
                                                            if (fadd != null)
                                                            {
                                                                Cc = Cc + fadd.MailboxString + ";";
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        if (tempattEntity[E].Bcc != null)
                                        {
                                            try
                                            {
                                                for (int bccCount = tempattEntity[E].Bcc.Count, F = 0; F < bccCount; F++)
                                                {
                                                    if (tempattEntity[E].Bcc[F] != null)
                                                    {
                                                        try
                                                        {
                                                            var fadd = (MailboxAddress)tempattEntity[E].Bcc[F];
                                                            if (fadd != null)
                                                            {
                                                                Bcc = Bcc + fadd.MailboxString + ";";
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        if (tempattEntity[E].To != null)
                                        {
                                            try
                                            {
                                                for (int toCount = tempattEntity[E].To.Count, F = 0; F < toCount; F++)
                                                {
                                                    if (tempattEntity[E].To[F] != null)
                                                    {
                                                        try
                                                        {
                                                            var fadd = (MailboxAddress)tempattEntity[E].To[F];
                                                            if (fadd != null)
                                                            {
                                                                string email = fadd.MailboxString;
                                                                email = email.Replace("'", "");
                                                                // With a single To address the field holds it with
                                                                // no trailing ';'; with several, each is followed by
                                                                // ';'. Apostrophes are removed from each address
                                                                // first.
                                                                if (tempattEntity[E].To.Count == 1)
                                                                {
                                                                    To = email;
                                                                }
                                                                else
                                                                {
                                                                    To = To + email + ";";
                                                                }
                                                            }

                                                        }
                                                        catch (Exception)
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        if (tempattEntity[E].Subject != null)
                                        {
                                            subject = tempattEntity[E].Subject;
                                        }
                                    }
                                    Time = tmpmim.MainEntity.Date.ToString();
                                    DateTime datedef = new DateTime();
                                    // A main-entity date equal to default(DateTime) is treated as
                                    // missing. GetMailDate then searches the raw message text,
                                    // falling back to the current time.
                                    if (Time == datedef.ToString())
                                    {
                                        Time = GetMailDate(msg).ToString();
                                    }

                                }
                                tmpheader.Att = false;
                                for (int attachmentCount = tmpmim.Attachments.Length, v = 0; v < attachmentCount; v++)
                                {
                                    if (tmpmim.Attachments[v].ContentDisposition_FileName != null ||
                                        tmpmim.Attachments[v].ContentType_Name != null)
                                    {
                                        tmpheader.Att = true;
                                    }
                                }

                                tmpheader.no = _counts;
                                tmpheader.Date = Time;
                                tmpheader.From = From;
                                tmpheader.Subject = subject;
                                msgheaderList.Add(tmpheader);
                                if (CountLabel.InvokeRequired)
                                    lblProcess.Invoke(new MethodInvoker(delegate { lblProcess.Text = "Loading Messages:" + subject + ".."; }));
                                else
                                    lblProcess.Text = "Loading Messages:" + subject + "..";
                                sb.Remove(0, sb.Length);
                                // _counts advances only after a successful parse, keeping the
                                // temporary file numbers and the header numbers in step.
                                _counts++;
                                continue;
                            }
                        }
                        // Non-separator lines collect here, as does the very first line of the
                        // file whatever it holds. AppendLine adds Environment.NewLine, so line
                        // endings become CRLF on Windows.
                        sb.AppendLine(line);
                        firstLine = false;
                    }
                    streamReader.Close();
                    // Stored even after a cancel, holding the messages read up to that point.
                    folderInfo.MessageList = msgList;
                    folderInfo.MessageHeaderList = msgheaderList;
                }
            }
            catch (Exception ex)
            {
                // Load errors are shown only while no cancel is pending, so closing the form
                // mid-load raises no box. The box is shown from the calling thread, which during
                // an export is the worker.
                if (isexport == 0)
                    MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Deletes every file in the directory, then each subdirectory after emptying it
        /// recursively, leaving the directory itself. The first failure, such as a file held open,
        /// silently ends the whole pass, and GetFile then reuses the directory with whatever
        /// remains.
        /// </summary>
        void DeleteTemp(string directory)
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(directory);
                foreach (FileInfo file in d.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo subDir in d.GetDirectories())
                {
                    DeleteTemp(subDir.FullName);
                    subDir.Delete();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the first text shaped like n/n/yy or n/n/yyyy followed by a space and h:m:s (one
        /// or two digits each). It parses that with DateTime.TryParse in the current culture, so
        /// the order of the first two numbers follows the culture. With no match, or a match that
        /// does not parse, it returns DateTime.Now.
        /// </summary>
        DateTime GetMailDate(string str)
        {
            string pattern = @"(\d{1,2}\/\d{1,2}\/(\d{4}|\d{2}) (\d{1,2}\:\d{1,2}\:\d{1,2}))";
            Match m = Regex.Match(str, pattern, RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string captu = m.Value;
                DateTime dt;
                if (DateTime.TryParse(captu, out dt))
                {
                    return dt;
                }
                else
                {
                    return DateTime.Now;
                }
            }
            else
            {
                return DateTime.Now;
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Sets isexport on every close, including the close from Ok and the close from Cancel, so
        /// a worker still running stops at its next check. Exceptions from the thread check are
        /// swallowed, so closing always goes ahead.
        /// </summary>
        private void ExportOSTtoPSTData_FormClosing(object sender, FormClosingEventArgs e)
        {
            isexport = 1;
            try
            {
                if (thread.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString() && thread != null)
                {
                    thread.Suspend();
                    startdelegate = null;
                }
            }
            catch
            {

            }
        }
    }
}

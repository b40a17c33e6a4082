// Stands in for Aspose.Email's PersonalStorage (PST), a paid library not used here.
// No package writes PST files, so the storage is kept as a plain text file:
//   Store: NAME
//   Folder: \A\B [IPF.Note]
//     Message: From ...; To ...; Cc ...; Bcc ...; Subject ...; Date ...; Attachments ...
// Messages listed before the first Folder line belong to the root folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Outlook;

namespace Aspose.Email.Outlook.Pst
{
    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Inbox, Outbox, Appointments, IpmSubtree, SentItems, DeletedItems, Journal }

    public class MessageStore
    {
        internal string DisplayName = "Personal Folders";

        public void ChangeDisplayName(string name)
        {
            DisplayName = name ?? "";
        }
    }

    public class FolderInfo
    {
        private readonly FolderInfo parent;
        private readonly string containerClass;
        private readonly List<FolderInfo> folders = new List<FolderInfo>();
        private readonly List<string> messages = new List<string>();

        internal FolderInfo(FolderInfo parent, string name, string containerClass)
        {
            this.parent = parent;
            DisplayName = name ?? "";
            this.containerClass = containerClass ?? "";
        }

        public string DisplayName { get; }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return folders.ToList();
        }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            var folder = new FolderInfo(this, name, containerClass);
            folders.Add(folder);
            return folder;
        }

        /// <summary>
        /// Only a one-line summary is kept, and the body and attachment bytes are dropped, unlike
        /// Aspose.Email, which stores the whole message in the PST.
        /// </summary>
        public void AddMessage(MapiMessage message)
        {
            string date = message.Date != default(DateTime)
                ? message.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "";
            messages.Add(OneLine("  Message: From " + MapiMessage.Address(message.SenderName, message.SenderEmailAddress)
                + "; To " + message.Names(MapiRecipientType.MAPI_TO) + "; Cc " + message.Names(MapiRecipientType.MAPI_CC)
                + "; Bcc " + message.Names(MapiRecipientType.MAPI_BCC) + "; Subject " + message.Subject
                + "; Date " + date + "; Attachments " + string.Join(", ", message.Attachments.Items.Select(a => a.Name))));
        }

        public string RetrieveFullPath()
        {
            return parent == null ? "\\" : parent.parent == null ? "\\" + DisplayName : parent.RetrieveFullPath() + "\\" + DisplayName;
        }

        internal void Write(StringBuilder text)
        {
            if (parent != null)
                text.Append(OneLine("Folder: " + RetrieveFullPath() + " [" + containerClass + "]")).Append('\n');
            foreach (string message in messages)
                text.Append(message).Append('\n');
            foreach (FolderInfo folder in folders)
                folder.Write(text);
        }

        internal FolderInfo Read(string line)
        {
            if (line.StartsWith("  Message: "))
            {
                messages.Add(line);
                return this;
            }
            int bracket = line.LastIndexOf(" [", StringComparison.Ordinal);
            string path = line.Substring("Folder: \\".Length, bracket - "Folder: \\".Length);
            string type = line.Substring(bracket + 2).TrimEnd(']');
            string[] names = path.Split('\\');
            FolderInfo folder = this;
            for (int i = 0; i < names.Length; i++)
            {
                FolderInfo next = folder.folders.LastOrDefault(f => f.DisplayName == names[i]);
                folder = next ?? folder.AddSubFolder(names[i], i == names.Length - 1 ? type : "IPF.Note");
            }
            return folder;
        }

        internal static string OneLine(string text)
        {
            return (text ?? "").Replace("\r", " ").Replace("\n", " ");
        }
    }

    public class PersonalStorage : IDisposable
    {
        private readonly string path;

        private PersonalStorage(string path)
        {
            this.path = path;
        }

        public MessageStore Store { get; } = new MessageStore();
        public FolderInfo RootFolder { get; } = new FolderInfo(null, "", "");

        /// <summary>
        /// version is ignored, unlike Aspose.Email, where it picks the PST format; the file is
        /// written at once, holding just the Store line.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            var storage = new PersonalStorage(path);
            storage.Write();
            return storage;
        }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            if (lines.Length == 0 || !lines[0].StartsWith("Store: "))
                throw new InvalidDataException("Not a storage file written by this stand-in: " + path);
            var storage = new PersonalStorage(path);
            storage.Store.ChangeDisplayName(lines[0].Substring("Store: ".Length));
            FolderInfo folder = storage.RootFolder;
            foreach (string line in lines.Skip(1))
            {
                if (line.StartsWith("Folder: \\") && line.EndsWith("]") && line.Contains(" ["))
                    folder = storage.RootFolder.Read(line);
                else if (line.StartsWith("  Message: "))
                    folder.Read(line);
            }
            return storage;
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder type)
        {
            FolderInfo existing = RootFolder.EnumerateFolders().FirstOrDefault(f => f.DisplayName == name);
            if (existing != null)
                return existing;
            string containerClass = type == StandardIpmFolder.Appointments ? "IPF.Appointment"
                : type == StandardIpmFolder.Journal ? "IPF.Journal" : "IPF.Note";
            return RootFolder.AddSubFolder(name, containerClass);
        }

        /// <summary>
        /// Changes reach the file only when the storage is disposed, and the writable flag from
        /// FromFile is ignored, so a storage opened with false is still rewritten; Aspose.Email
        /// writes into the PST as items are added and opens it read-only for false.
        /// </summary>
        public void Dispose()
        {
            Write();
        }

        private void Write()
        {
            var text = new StringBuilder(FolderInfo.OneLine("Store: " + Store.DisplayName) + "\n");
            RootFolder.Write(text);
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }
    }
}

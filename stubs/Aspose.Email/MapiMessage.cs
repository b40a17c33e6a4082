// Stands in for Aspose.Email's MapiMessage and SaveOptions, a paid library not used here.
// Saves .msg through MsgKit, .eml through MimeKit and .html by hand.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MimeKit;

namespace Aspose.Email.Mail
{
    public class SaveOptions
    {
        public static readonly SaveOptions DefaultEml = new SaveOptions();
        public static readonly SaveOptions DefaultHtml = new SaveOptions();

        private SaveOptions()
        {
        }
    }
}

namespace Aspose.Email.Outlook
{
    public enum MapiMessageFlags { MSGFLAG_READ }

    public enum BodyContentType { Html, Rtf, PlainText }

    public enum MapiRecipientType { MAPI_TO, MAPI_CC, MAPI_BCC }

    public class MapiRecipientCollection
    {
        internal readonly List<(string Email, string Name, MapiRecipientType Type)> Items =
            new List<(string Email, string Name, MapiRecipientType Type)>();

        public void Add(string email, string name, MapiRecipientType type)
        {
            if (!string.IsNullOrEmpty(email) || !string.IsNullOrEmpty(name))
                Items.Add((email ?? "", name ?? "", type));
        }
    }

    public class MapiAttachmentCollection
    {
        internal readonly List<(string Name, byte[] Data)> Items = new List<(string Name, byte[] Data)>();

        public void Add(string name, byte[] data)
        {
            Items.Add((name ?? "", data ?? new byte[0]));
        }
    }

    public class MapiMessage
    {
        public string Subject { get; set; } = "";
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public DateTime DeliveryTime { get; set; }
        public DateTime ClientSubmitTime { get; set; }
        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();
        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();

        internal string Body { get; private set; }
        internal BodyContentType BodyType { get; private set; } = BodyContentType.PlainText;

        internal DateTime Date => DeliveryTime != default(DateTime) ? DeliveryTime : ClientSubmitTime;

        public void SetBodyContent(string body, BodyContentType type)
        {
            Body = body;
            BodyType = type;
        }

        public void SetMessageFlags(MapiMessageFlags flags)
        {
            // Not kept: MsgKit 3.0.5 always writes its own PR_MESSAGE_FLAGS (unmodified, has-attachments).
        }

        public void Save(string path)
        {
            var sender = new MsgKit.Sender(SenderEmailAddress ?? "", SenderName ?? SenderEmailAddress ?? "");
            using (var email = new MsgKit.Email(sender, Subject ?? "", false, false, false))
            {
                foreach (var r in Recipients.Items)
                {
                    string name = r.Name != "" ? r.Name : r.Email;
                    if (r.Type == MapiRecipientType.MAPI_TO)
                        email.Recipients.AddTo(r.Email, name);
                    else if (r.Type == MapiRecipientType.MAPI_CC)
                        email.Recipients.AddCc(r.Email, name);
                    else
                        email.Recipients.AddBcc(r.Email, name);
                }
                // Unlike Aspose.Email, which keeps DeliveryTime and ClientSubmitTime as separate
                // properties, this stub writes one time as both sent and received: DeliveryTime
                // when set, else ClientSubmitTime, so a message with both set gets DeliveryTime
                // twice.
                if (Date != default(DateTime))
                    email.SentOn = email.ReceivedOn = Date;
                if (BodyType == BodyContentType.Html)
                    email.BodyHtml = Body;
                else if (BodyType == BodyContentType.Rtf && Body != null && Body.StartsWith("{\\rtf"))
                    email.BodyRtf = Body;
                else
                    email.BodyText = Body;
                foreach (var a in Attachments.Items)
                    email.Attachments.Add(new MemoryStream(a.Data), a.Name);
                using (var stream = File.Create(path))
                    email.Save(stream);
            }
        }

        public void Save(string path, Aspose.Email.Mail.SaveOptions options)
        {
            // Any options other than DefaultHtml give EML here, while in Aspose.Email the options
            // object picks the format written.
            if (options == Aspose.Email.Mail.SaveOptions.DefaultHtml)
                File.WriteAllText(path, ToHtml(), new UTF8Encoding(false));
            else
            {
                MimeMessage mime = ToMime();
                using (var stream = File.Create(path))
                    mime.WriteTo(stream);
            }
        }

        private MimeMessage ToMime()
        {
            var mime = new MimeMessage();
            if (!string.IsNullOrEmpty(SenderEmailAddress) || !string.IsNullOrEmpty(SenderName))
                mime.From.Add(Mailbox(SenderName, SenderEmailAddress));
            foreach (var r in Recipients.Items)
            {
                var list = r.Type == MapiRecipientType.MAPI_TO ? mime.To : r.Type == MapiRecipientType.MAPI_CC ? mime.Cc : mime.Bcc;
                list.Add(Mailbox(r.Name, r.Email));
            }
            mime.Subject = Subject ?? "";
            if (Date != default(DateTime))
                mime.Date = Date;
            var text = new TextPart(BodyType == BodyContentType.Html ? "html" : "plain") { Text = Body ?? "" };
            if (Attachments.Items.Count == 0)
            {
                mime.Body = text;
                return mime;
            }
            var mixed = new Multipart("mixed") { text };
            foreach (var a in Attachments.Items)
            {
                string type = MimeTypes.GetMimeType(a.Name);
                mixed.Add(new MimePart(type.StartsWith("message/") ? "application/octet-stream" : type)
                {
                    Content = new MimeContent(new MemoryStream(a.Data)),
                    ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                    ContentTransferEncoding = ContentEncoding.Base64,
                    FileName = a.Name
                });
            }
            mime.Body = mixed;
            return mime;
        }

        private static MailboxAddress Mailbox(string name, string email)
        {
            try
            {
                return new MailboxAddress(name ?? "", email ?? "");
            }
            catch (ParseException)
            {
                return new MailboxAddress(Address(name, email), "");
            }
        }

        private string ToHtml()
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>")
                .Append(Escape(Subject ?? "")).Append("</title></head>\n<body>\n<table>\n");
            Row(html, "From", Address(SenderName, SenderEmailAddress));
            Row(html, "To", Names(MapiRecipientType.MAPI_TO));
            if (Recipients.Items.Exists(r => r.Type == MapiRecipientType.MAPI_CC))
                Row(html, "Cc", Names(MapiRecipientType.MAPI_CC));
            Row(html, "Date", Date != default(DateTime) ? Date.ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) : "");
            Row(html, "Subject", Subject ?? "");
            if (Attachments.Items.Count > 0)
                Row(html, "Attachments", string.Join(", ", Attachments.Items.ConvertAll(a => a.Name)));
            html.Append("</table>\n<hr>\n");
            if (BodyType == BodyContentType.Html)
                html.Append(Body ?? "");
            else
                html.Append("<pre>").Append(Escape(Body ?? "")).Append("</pre>");
            return html.Append("\n</body>\n</html>\n").ToString();
        }

        private static void Row(StringBuilder html, string label, string value)
        {
            html.Append("<tr><th align=\"left\">").Append(label).Append(":</th><td>")
                .Append(Escape(value)).Append("</td></tr>\n");
        }

        private static string Escape(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        internal string Names(MapiRecipientType type)
        {
            return string.Join(", ", Recipients.Items.FindAll(r => r.Type == type).ConvertAll(r => Address(r.Name, r.Email)));
        }

        internal static string Address(string name, string email)
        {
            if (string.IsNullOrEmpty(name) || name == email)
                return email ?? "";
            return string.IsNullOrEmpty(email) ? name : name + " <" + email + ">";
        }
    }
}

// Stand-in for the Mime API of LumiSoft.Net (namespace LumiSoft.Net.Mime), which is not served by
// any package registry. Own code covering only the members this program calls; the MIME work
// (parsing, decoding, encoded words, writing) is handed on to MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace LumiSoft.Net.Mime
{
    public enum MediaType_enum
    {
        Multipart_mixed, Application_octet_stream, Text_plain, Text_html
    }

    public enum ContentDisposition_enum
    {
        Attachment, Inline
    }

    public enum ContentTransferEncoding_enum
    {
        Base64, QuotedPrintable
    }

    public class Mime
    {
        private readonly MimeMessage message;

        public Mime()
            : this(new MimeMessage(new List<Header> { new Header(HeaderId.MimeVersion, "1.0") }) { Body = new TextPart("plain") })
        {
        }

        private Mime(MimeMessage message)
        {
            this.message = message;
            MainEntity = new MimeEntity(message);
        }

        public MimeEntity MainEntity { get; }

        public MimeEntity[] MimeEntities => MainEntity.SelfAndDescendants().ToArray();

        public MimeEntity[] Attachments => MimeEntities.Where(e => e.IsAttachment).ToArray();

        public string BodyText => FindBody("plain");

        public string BodyHtml => FindBody("html");

        public static Mime Parse(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            int start = 0;
            if (bytes.Length >= 5 && Encoding.ASCII.GetString(bytes, 0, 5) == "From ")
            {
                int newline = Array.IndexOf(bytes, (byte)'\n');
                start = newline < 0 ? bytes.Length : newline + 1;
            }
            using (var stream = new MemoryStream(bytes, start, bytes.Length - start))
            {
                return new Mime(MimeMessage.Load(stream));
            }
        }

        public void ToFile(string fileName)
        {
            foreach (MimeEntity entity in MimeEntities)
            {
                entity.WriteAddresses();
            }
            var options = new FormatOptions { NewLineFormat = NewLineFormat.Dos };
            using (FileStream stream = File.Create(fileName))
            {
                message.WriteTo(options, stream);
            }
        }

        private string FindBody(string subtype)
        {
            TextPart body = MimeEntities.Where(e => !e.IsAttachment).Select(e => e.Part).OfType<TextPart>()
                .FirstOrDefault(p => p.ContentType.IsMimeType("text", subtype));
            return body?.Text;
        }
    }

    public class MimeEntity
    {
        private readonly MimeMessage message;
        private readonly MimeEntity parent;
        private readonly List<MimeEntity> children = new List<MimeEntity>();
        private readonly Dictionary<HeaderId, AddressList> addressLists = new Dictionary<HeaderId, AddressList>();

        internal MimeEntity(MimeMessage message)
            : this(message.Body, null)
        {
            this.message = message;
        }

        private MimeEntity(MimeKit.MimeEntity part, MimeEntity parent)
        {
            Part = part;
            this.parent = parent;
            ChildEntities = new MimeEntityCollection(this);
            if (part is Multipart multipart)
            {
                children.AddRange(multipart.Select(child => new MimeEntity(child, this)));
            }
        }

        public AddressList From
        {
            get => GetAddresses(HeaderId.From);
            set => SetAddresses(HeaderId.From, value);
        }

        public AddressList To
        {
            get => GetAddresses(HeaderId.To);
            set => SetAddresses(HeaderId.To, value);
        }

        public AddressList Cc
        {
            get => GetAddresses(HeaderId.Cc);
            set => SetAddresses(HeaderId.Cc, value);
        }

        public AddressList Bcc
        {
            get => GetAddresses(HeaderId.Bcc);
            set => SetAddresses(HeaderId.Bcc, value);
        }

        public string Subject
        {
            get => Headers[HeaderId.Subject];
            set => SetHeader(HeaderId.Subject, value);
        }

        public DateTime Date
        {
            get => DateUtils.TryParse(Headers[HeaderId.Date] ?? "", out DateTimeOffset date) ? date.LocalDateTime : default(DateTime);
            set => Headers[HeaderId.Date] = DateUtils.FormatDate(new DateTimeOffset(value));
        }

        /// <summary>
        /// In this stub ContentType, ContentDisposition, ContentTransferEncoding and DataText can
        /// only be set, while in LumiSoft.Net they can also be read.
        /// </summary>
        public MediaType_enum ContentType
        {
            set
            {
                MimeKit.MimeEntity created = value == MediaType_enum.Multipart_mixed ? (MimeKit.MimeEntity)new Multipart("mixed")
                    : value == MediaType_enum.Application_octet_stream ? new MimePart("application", "octet-stream")
                    : new TextPart(value == MediaType_enum.Text_html ? "html" : "plain");
                if (created.GetType() == Part.GetType())
                {
                    Part.ContentType.MediaType = created.ContentType.MediaType;
                    Part.ContentType.MediaSubtype = created.ContentType.MediaSubtype;
                }
                else
                {
                    Replace(created);
                }
            }
        }

        public ContentDisposition_enum ContentDisposition
        {
            set => Disposition.Disposition = value == ContentDisposition_enum.Attachment
                ? MimeKit.ContentDisposition.Attachment
                : MimeKit.ContentDisposition.Inline;
        }

        public ContentTransferEncoding_enum ContentTransferEncoding
        {
            set => Leaf.ContentTransferEncoding = value == ContentTransferEncoding_enum.Base64
                ? ContentEncoding.Base64
                : ContentEncoding.QuotedPrintable;
        }

        public string ContentDisposition_FileName
        {
            get => Part.ContentDisposition?.FileName;
            set => Disposition.FileName = value;
        }

        public string ContentType_Name => Part.ContentType.Name;

        // A message/rfc822 part gives the bytes of the enclosed message; a multipart has no data.
        public byte[] Data => Part is MimePart leaf ? ToBytes(stream => leaf.Content?.DecodeTo(stream)) : DataEncoded;

        public byte[] DataEncoded => Part is Multipart ? null : ToBytes(stream => Part.WriteTo(stream, true));

        public string DataText
        {
            set
            {
                MimePart leaf = Leaf;
                leaf.ContentType.Charset = "utf-8";
                leaf.Content = new MimeContent(new MemoryStream(Encoding.UTF8.GetBytes(value ?? "")));
            }
        }

        public MimeEntityCollection ChildEntities { get; }

        internal MimeKit.MimeEntity Part { get; private set; }

        internal bool IsAttachment => !(Part is Multipart)
            && (ContentDisposition_FileName != null || ContentType_Name != null || Part.IsAttachment);

        private HeaderList Headers => message != null ? message.Headers : Part.Headers;

        private MimePart Leaf => Part as MimePart ?? throw new InvalidOperationException("The entity has no single-part content.");

        private MimeKit.ContentDisposition Disposition =>
            Part.ContentDisposition ?? (Part.ContentDisposition = new MimeKit.ContentDisposition());

        public void DataFromFile(string fileName)
        {
            Leaf.Content = new MimeContent(new MemoryStream(File.ReadAllBytes(fileName)));
        }

        internal IEnumerable<MimeEntity> SelfAndDescendants() =>
            new[] { this }.Concat(children.SelectMany(child => child.SelfAndDescendants()));

        internal MimeEntity AddChild()
        {
            if (!(Part is Multipart))
            {
                ContentType = MediaType_enum.Multipart_mixed;
            }
            var created = new MimePart();
            ((Multipart)Part).Add(created);
            var child = new MimeEntity(created, this);
            children.Add(child);
            return child;
        }

        private static byte[] ToBytes(Action<Stream> write)
        {
            using (var stream = new MemoryStream())
            {
                write(stream);
                return stream.ToArray();
            }
        }

        private void Replace(MimeKit.MimeEntity created)
        {
            foreach (Header header in Part.Headers.Where(h => h.Id != HeaderId.ContentType))
            {
                created.Headers.Add(header.Clone());
            }
            if (Part is MimePart oldLeaf && created is MimePart newLeaf)
            {
                newLeaf.Content = oldLeaf.Content;
            }
            if (message != null)
            {
                message.Body = created;
            }
            else
            {
                var siblings = (Multipart)parent.Part;
                siblings[siblings.IndexOf(Part)] = created;
            }
            Part = created;
            children.Clear();
        }

        private void SetHeader(HeaderId id, string value)
        {
            if (value == null)
            {
                Headers.RemoveAll(id);
            }
            else
            {
                Headers[id] = value;
            }
        }

        private AddressList GetAddresses(HeaderId id)
        {
            if (!addressLists.TryGetValue(id, out AddressList list))
            {
                Header header = Headers.FirstOrDefault(h => h.Id == id);
                if (header == null)
                {
                    return null;
                }
                list = new AddressList();
                if (InternetAddressList.TryParse(header.RawValue, out InternetAddressList parsed))
                {
                    parsed.Mailboxes.ToList().ForEach(mailbox => list.Add(new MailboxAddress(mailbox)));
                }
                addressLists[id] = list;
            }
            return list;
        }

        // The entity keeps the list: addresses added after the assignment go into the header when it is written.
        private void SetAddresses(HeaderId id, AddressList list)
        {
            addressLists[id] = list;
        }

        internal void WriteAddresses()
        {
            foreach (KeyValuePair<HeaderId, AddressList> pair in addressLists)
            {
                SetHeader(pair.Key, pair.Value == null || pair.Value.Count == 0 ? null : pair.Value.ToInternetAddressList().ToString());
            }
        }
    }

    public class MimeEntityCollection
    {
        private readonly MimeEntity owner;

        internal MimeEntityCollection(MimeEntity owner)
        {
            this.owner = owner;
        }

        public MimeEntity Add() => owner.AddChild();
    }

    public class AddressList
    {
        private readonly List<MailboxAddress> mailboxes = new List<MailboxAddress>();

        public int Count => mailboxes.Count;

        public MailboxAddress this[int index] => mailboxes[index];

        public void Add(MailboxAddress address)
        {
            mailboxes.Add(address);
        }

        internal InternetAddressList ToInternetAddressList() =>
            new InternetAddressList(mailboxes.Select(m => (InternetAddress)m.Inner));
    }

    public class MailboxAddress
    {
        public MailboxAddress(string email)
            : this(email, "")
        {
        }

        public MailboxAddress(string email, string displayName)
            : this(new MimeKit.MailboxAddress(displayName, email?.Trim()))
        {
        }

        internal MailboxAddress(MimeKit.MailboxAddress inner)
        {
            Inner = inner;
        }

        public string EmailAddress => Inner.Address;

        public string DisplayName => Inner.Name ?? "";

        public string MailboxString => DisplayName == ""
            ? "<" + EmailAddress + ">"
            : MimeUtils.Quote(DisplayName) + " <" + EmailAddress + ">";

        internal MimeKit.MailboxAddress Inner { get; }
    }
}

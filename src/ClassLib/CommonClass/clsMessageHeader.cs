/*
 * Holds one message's summary: a number, a path, two flags and From, To, Cc, Subject and Date
 * strings, all freely settable.
 */
using System;

namespace MBOXtoEMLConverter
{
    public class clsMessageHeader
    {
        /// <summary>
        /// no defaults to 0 and the flags to false until set.
        /// </summary>
        private int _no;
        private string _cPath;
        private Boolean _Att;
        private Boolean _Mail;
        private string _From;
        private string _To;
        private string _Cc;
        private string _Subject;
        /// <summary>
        /// Date is kept as text, so no parsing or format check happens here.
        /// </summary>
        private string _Date;

        public int no { get => _no; set => _no = value; }
        public string cPath { get => _cPath; set => _cPath = value; }
        public bool Att { get => _Att; set => _Att = value; }
        public bool Mail { get => _Mail; set => _Mail = value; }
        public string From { get => _From; set => _From = value; }
        public string To { get => _To; set => _To = value; }
        public string Cc { get => _Cc; set => _Cc = value; }
        public string Subject { get => _Subject; set => _Subject = value; }
        public string Date { get => _Date; set => _Date = value; }
    }
}

/*
 * Lisense carries product, plan, email, machine id, serial number, start and expiry dates,
 * signature, status and an offline key as plain strings with no checks.
 */
using System;

namespace MBOXtoEMLConverter
{
    public class Lisense
    {
        private string _Product;
        private string _Plan;
        private string _email_id;
        private string _machine_id;
        private string _serial_no;
        /// <summary>
        /// String and string name the same type; the dates stay unparsed text, so any date
        /// comparison must parse them first.
        /// </summary>
        private String _start_date;
        private String _expire_date;
        private String _signature;
        /// <summary>
        /// STATUS is free text; no set of allowed values is enforced.
        /// </summary>
        private String _STATUS;
        private String _OffLineKey;

        public string Product { get => _Product; set => _Product = value; }
        public string Plan { get => _Plan; set => _Plan = value; }
        public string email_id { get => _email_id; set => _email_id = value; }
        public string machine_id { get => _machine_id; set => _machine_id = value; }
        public string serial_no { get => _serial_no; set => _serial_no = value; }
        public string start_date { get => _start_date; set => _start_date = value; }
        public string expire_date { get => _expire_date; set => _expire_date = value; }
        public string signature { get => _signature; set => _signature = value; }
        public string STATUS { get => _STATUS; set => _STATUS = value; }
        public string OffLineKey { get => _OffLineKey; set => _OffLineKey = value; }
    }
}

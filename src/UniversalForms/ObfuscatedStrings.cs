/*
 * Keeps the program's fixed texts for activation, such as messages, license field names and
 * license-server query parts, in one table keyed by integer, and Get hands back the text stored
 * under a key.
 */
using System.Collections.Generic;
using System.Configuration;

namespace MBOXtoEMLConverter
{
    static class ObfuscatedStrings
    {
        /// <summary>
        /// Read once, on first use of the class, from the application config; if the LicenseServer
        /// setting is absent this is null, and the two server entries below then hold only their
        /// path text, e.g. "activate?product=", because C# concatenation treats null as empty.
        /// </summary>
        static readonly string LicenseServer = ConfigurationManager.AppSettings["LicenseServer"];

        /// <summary>
        /// Callers pass these exact numbers to Get, so changing a key breaks every call that still
        /// uses the old one.
        /// </summary>
        static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 1834, "MBOXtoEMLConverter" },
            { 1880, @"Software\MBOXtoEMLConverter" },
            { 1928, "OfflineKey" },
            { 1944, "x2" },
            { 1952, "SELECT * FROM Win32_BaseBoard" },
            { 2014, "SerialNumber" },
            { 2042, @"For offline activation, email this machine id to the vendor: " },
            { 2286, @". Then import the license file that you receive with Import License File." },
            { 2398, LicenseServer + "activate?product=" },
            { 2500, "&serial=" },
            { 2520, "&machine=" },
            { 2542, "&email=" },
            { 2560, "utf-8" },
            { 2588, @"Activation failed. Please try again or contact the vendor." },
            { 2668, "license" },
            { 2686, "product" },
            { 2704, "plan" },
            { 2716, "email_id" },
            { 2736, "machine_id" },
            { 2760, "serial_no" },
            { 2782, "start_date" },
            { 2806, "expire_date" },
            { 2832, "signature" },
            { 2854, "MBOX2EML-Signature" },
            { 2860, "status" },
            { 2876, "ACTIVE" },
            { 2892, @"The software is activated. It will now restart." },
            { 2970, "/C timeout /t 3 /nobreak > nul & start \"\" \"" },
            { 3028, "\"" },
            { 3034, "cmd.exe" },
            { 3052, @"The license is not valid." },
            { 3190, @"Please enter email id" },
            { 3236, "MBOX2EML-LicenseFile" },
            { 3292, LicenseServer + "deactivate?product=" },
            { 3400, " " },
            { 3406, "+" },
            { 3412, @"License Files (*.lic)|*.lic|All Files (*.*)|*.*" },
            { 3484, @"Select License File" }
        };

        /// <summary>
        /// Indexes the dictionary directly, so a key missing from the table throws
        /// KeyNotFoundException rather than giving null.
        /// </summary>
        public static string Get(int offset)
        {
            return Strings[offset];
        }
    }
}

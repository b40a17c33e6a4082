/*
 * Bundles country code and name, a number size, a login flag and a Lisense object as settable
 * properties with no validation; strings and lc start null, Login false.
 */
namespace MBOXtoEMLConverter
{
    public class InitSetting
    {
        private string _Country_Code;
        private string _Country_Name;
        private string _NumberSize;
        private bool _Login;
        private Lisense _lc;

        public string Country_Code { get => _Country_Code; set => _Country_Code = value; }
        public string Country_Name { get => _Country_Name; set => _Country_Name = value; }
        public string NumberSize { get => _NumberSize; set => _NumberSize = value; }
        public bool Login { get => _Login; set => _Login = value; }
        public Lisense lc { get => _lc; set => _lc = value; }
    }
}

/*
 * Holds a file name and path as two settable strings; both stay null until assigned.
 */
namespace MBOXtoEMLConverter
{
    public class AttachmentList
    {
        private string _fileName;
        private string _filepath;

        public string fileName { get => _fileName; set => _fileName = value; }
        public string filepath { get => _filepath; set => _filepath = value; }
    }
}

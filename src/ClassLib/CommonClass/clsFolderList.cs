/*
 * Groups an Aspose PST FolderInfo, a type string and a WinForms TreeNode with lists of LumiSoft
 * Mime messages and clsMessageHeader rows.
 */
using Aspose.Email.Outlook.Pst;
using LumiSoft.Net.Mime;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MBOXtoEMLConverter
{
    public class clsFolderList
    {
        private FolderInfo _FolderInfo;
        private string _Type;
        private TreeNode _TreeNode;
        /// <summary>
        /// Both lists start null; nothing here links a header entry to its Mime.
        /// </summary>
        private List<Mime> _MessageList;
        private List<clsMessageHeader> _MessageHeaderList;

        public FolderInfo folderInfo { get => _FolderInfo; set => _FolderInfo = value; }
        public string type { get => _Type; set => _Type = value; }
        public TreeNode TreeNode { get => _TreeNode; set => _TreeNode = value; }
        public List<Mime> MessageList { get => _MessageList; set => _MessageList = value; }
        public List<clsMessageHeader> MessageHeaderList { get => _MessageHeaderList; set => _MessageHeaderList = value; }
    }
}

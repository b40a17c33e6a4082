/*
 * Shows the activation dialog, then gets the mail folder from the first command-line argument or a
 * folder picker and runs the export window on it. CreateExportForm gives that window a tree whose
 * root is the folder's full path, with each direct entry as a checked child, and one clsFolderList
 * per child node in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MBOXtoEMLConverter
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            new ActivationForm { lc = new Lisense() }.ShowDialog();
            string sourceFolder = args.Length > 0 ? args[0] : null;
            if (sourceFolder == null)
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    // Cancelling the picker ends the program without opening the export window.
                    return;
                }
                sourceFolder = dialog.SelectedPath;
            }
            Application.Run(CreateExportForm(sourceFolder));
        }

        public static ExportOSTtoPSTData CreateExportForm(string sourceFolder)
        {
            sourceFolder = Path.GetFullPath(sourceFolder);
            TreeView treeView = new TreeView();
            TreeNode root = treeView.Nodes.Add(sourceFolder);
            List<clsFolderList> folderList = new List<clsFolderList>();
            foreach (string path in Directory.GetFileSystemEntries(sourceFolder))
            {
                TreeNode node = root.Nodes.Add(Path.GetFileName(path));
                node.Checked = true;
                folderList.Add(new clsFolderList { TreeNode = node });
            }
            return new ExportOSTtoPSTData { treeView = treeView, SourceFolderPath = sourceFolder, FolderList = folderList };
        }
    }
}

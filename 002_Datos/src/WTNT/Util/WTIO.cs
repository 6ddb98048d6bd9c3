/*
 * Locates copies of a named file one folder level below a few root folders, and gives the folder
 * of the running assembly and of the registered installation. FindWTFiles searches the subfolders
 * of initialPath's parent, then optionally those of the default DATOS folder and of the C: drive
 * root. Every hit goes into one list, which RemoveDuplicateWTFiles then narrows.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using System;
using System.Windows.Forms;
using Datos.WTNT.Controls;

namespace Datos.WTNT.Util
{
    // WTIO - LanriNor File Input/Output
    [ComVisible(false)]
    public static class WTIO
    {
        public static List<string> FindWTInstallations(string filename, string initialPath)
        {
            return FindWTFiles(filename, initialPath, true);
        }

        public static List<string> FindWTFiles(string filename, string initialPath, bool searchInDefaults)
        {
            string parentDir = "";
            List<string> foundPaths = new List<string>();
            if (Directory.Exists(initialPath))
            {
                // Searching the parent covers initialPath itself and its sibling folders: for
                // C:\Program Files\DATOS\WT the file is looked for in every folder directly under
                // DATOS.
                parentDir = Directory.GetParent(initialPath).ToString();
                FindWTFilesInSubdirs(filename, parentDir, foundPaths);
            }
            if (searchInDefaults)
            {
                // Skips the default folder when it was just searched as the parent, while C:\ is
                // searched regardless.
                if (parentDir != @"C:\Program Files\DATOS" && Directory.Exists(@"C:\Program Files\DATOS"))
                {
                    FindWTFilesInSubdirs(filename, @"C:\Program Files\DATOS", foundPaths);
                }
                FindWTFilesInSubdirs(filename, @"C:\", foundPaths);
            }            
            return RemoveDuplicateWTFiles(foundPaths);            
        }

        public static List<string> RemoveDuplicateWTFiles(List<string> strings)
        {
            Dictionary<string, bool> suffixes = new Dictionary<string, bool>();
            foreach (string s in strings)
            {
                // Paths that differ only in the case of their first letter, such as a drive
                // letter, become one uppercased entry. Other case differences are kept, and empty
                // strings are left out of the result.
                if (s.Length > 0) // do not normalize empty strings
                    suffixes[Char.ToUpper(s[0]) + s.Substring(1)] = false;
            }
            // Returns uniqe paths with normalized first letter 
            return new List<string>(suffixes.Keys);
        }

        private static void FindWTFilesInSubdirs(string filename, string parentDir, List<string> foundPaths)
        {
            string[] subdirs = Directory.GetDirectories(parentDir);
            foreach (string subdir in subdirs)
            {
                string fp = Path.Combine(subdir, filename);
                if (File.Exists(fp))
                    foundPaths.Add(fp);
            }
        }

        /// <summary>
        /// Folder of the executing assembly, which is this library's file and not necessarily the
        /// started program.
        /// </summary>
        public static string CurrentDir { get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); } }

        /// <summary>
        /// The LanriNor installation folder, registry value WTAppPath under the LanriNor root ("" when not set).
        /// </summary>
        public static string CurrentLanriNorRootDirectory { get { return Convert.ToString(Microsoft.Win32.Registry.GetValue(WTConst.LanriNor_RegistryRoot, WTConst.LanriNorApp_RegistryKey, "")); } }
    }
}

/*
 * Counts the lines of a text file by reading it to the end. An empty file gives 0, and a last line
 * without a newline still counts.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class IOExtensions
    {
       public static int LinesInTextFile(string filePath)
        {
          int lines = 0;
          using (StreamReader sr = new StreamReader(filePath))
          {
             while (sr.ReadLine() != null)
             {
                lines++;
             }
          }
          return lines;
        }
    }
}

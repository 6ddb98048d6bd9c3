/*
 * Puts an object on the Windows clipboard in three formats and reads it back by type. The object's
 * own format is stored under its type, which is what Get later looks up.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;


namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTClipboard
    {
        /// <summary>
        /// Plain text and HTML let other programs paste a readable form, while SetData keeps the
        /// object itself for pasting back into this application.
        /// </summary>
        public static void Set(IClipboardable obj)
        {
            try
            {
                DataObject dataObj = new DataObject();
                dataObj.SetText(obj.SelfToString());
                dataObj.SetText(obj.SelfToHtml(), TextDataFormat.Html);
                dataObj.SetData(obj);
                Clipboard.SetDataObject(dataObj);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns the object that Set stored under objType's format, or null when that format is
        /// absent or holds null.
        /// </summary>
        public static object Get(Type objType)
        {
            object resultObj;
            try
            {
                DataObject dataObj = (DataObject)Clipboard.GetDataObject();

                if (dataObj.GetDataPresent(objType))
                {
                    object clipboardObj = dataObj.GetData(objType);
                    if (clipboardObj != null)
                    {
                        resultObj = clipboardObj;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return resultObj;
        }
    }
}

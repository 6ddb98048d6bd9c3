using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Marshal = WTCOMPLib.ComObjects;
using System.Data;
using System.Drawing;
using WTCOMPLib;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Wraps one WTCOMPLib drawing object plus the licence action that must run before it is
    /// created; every conversion below works on that single object, so calls on one instance share
    /// its loaded data and display settings.
    /// </summary>
    public class WTComp
    {
        /// <summary>
        /// Size in bytes at which an OLE object is large enough to warn about; half of
        /// WTOLELimitSize.
        /// </summary>
        public const int WTOLEWarningSize = 256000;

        /// <summary>
        /// Limit for the OLE objects.
        /// </summary>
        public const int WTOLELimitSize = 512000;
        public const string XMLConfigFileName = "WTComp.xml";
        protected WTCOMPLib.WTComp_Action wtc_license;
        protected WTCOMPLib.WTComp wtc;

        /// <summary>
        /// Raw value held by the COM object; after set_bin_data, a PICTURE read, an import or an
        /// assemble, this is where the resulting bytes are read from.
        /// </summary>
        public object value
        {
            get { return wtc.value; }
            set { wtc.value = value; }
        }

        public void setConfigForGroupPics()
        {
            set_config_by_view(wtc, WTCompViewType.GroupPic, null);
        }

        public void setConfigForBitmaps()
        {
            set_config_by_view(wtc, WTCompViewType.Bitmap, null);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WTComp()
        {
            // Runs on the finalizer thread, so both COM objects are released at an unpredictable
            // time after the last reference is dropped.
            Marshal.ReleaseComObject(wtc_license);
            Marshal.ReleaseComObject(wtc);
        }

        /// <summary>
        /// *
        /// WTComp
        /// *
        /// </summary>
        public WTComp()
        {
            try
            {
                // The licence action has to run before WTCompClass is created; the drawing object
                // is only built after the LOAD action has been given owner and key.
                wtc_license = new WTCOMPLib.WTComp_ActionClass();
                wtc_license.type(tagWTCompActionType.WTCompActionType_LOAD);
                wtc_license.set("owner", "Example Licensee");
                wtc_license.set("key", "LICENSE_KEY_PLACEHOLDER");
                //This is a workaround for WTComp looking for the package setting which won't be set,
                //   so we first initialize an arbitrary variable and then pass it to WTComp call
                //   in a sense passing no arguments
                object data = new object();
                wtc_license.run(data); //Arbitrary variable is passed here!

                // Any failure in licensing or creation surfaces as WTCompException with the COM
                // error kept as inner exception.
                wtc = new WTCOMPLib.WTCompClass();
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while instantiating WTComp object", ex);
            }
        }

        /// <summary>
        /// *
        /// set_bin_data
        /// *
        /// Put binary data (bytes array representing the WTComp) to the PutBLOB method
        /// </summary>
        /// <param name="data">Data to fill buffer with</param>
        public void set_bin_data(byte[] data)
        {
            try
            {
                // Replaces whatever drawing the COM object held; every later get_jpeg, get_png or
                // write call renders this data.
                wtc.putBLOB(data);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while filling WTComp buffer", ex);
            }
        }

        /// <summary>
        /// Write picture metafile as a PNG image
        /// </summary>
        /// <param name="filename">Image file name</param>
        /// <param name="width">Image size (width)</param>
        /// <param name="height">Image size (height)</param>
        /// <param name="quality">Image quality</param>
        public void write_png(string filename, int width, int height, int quality)
        {
            WTCOMPLib.WTComp_Action wa = null;
            try
            {
                // One action object is reused for two steps: display settings are applied first,
                // then the type is switched to PNG and run against the same drawing.
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(tagWTCompActionType.WTCompActionType_ACTIVEX_DISPLAY);
                wa.set("BLOB_ForceConvertMetafile", false);
                wa.run(wtc);

                wa.type(tagWTCompActionType.WTCompActionType_PNG);
                wa.set("Filename", filename);
                // Sizes and quality are passed to the component as strings, not numbers.
                wa.set("Width", width.ToString());
                wa.set("Height", height.ToString());
                wa.set("Quality", quality.ToString());
                wa.run(wtc);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while writing png from WTComp object", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
            }
        }

        /// <summary>
        /// Instance form of the static overload, applied to this object's drawing.
        /// </summary>
        public void set_config_by_view(WTCompViewType view, IMetafileGeometry metafileGeometry)
        {
            WTComp.set_config_by_view(wtc, view, metafileGeometry);
        }

        public static void set_config_by_view(WTCOMPLib.WTComp wtc, WTCompViewType view, IMetafileGeometry metafileGeometry)
        {
            WTCOMPLib.WTComp_ActionClass wa = null;
            try
            {
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_ACTIVEX_DISPLAY);
                // Views other than Bitmap, DXF1, DXF2 and GroupPic set no options, so the
                // ACTIVEX_DISPLAY action still runs but with default settings.
                switch (view)
                {
                    case WTCompViewType.Bitmap:
                        wa.set("ActiveXDisplay_Flags", 5);
                        wa.set("BLOB_ForceConvertMetafile", false);
                        break;
                    case WTCompViewType.DXF1:
                    case WTCompViewType.DXF2:
                        // The enum value itself is passed as the default view number, so DXF1 and
                        // DXF2 must keep values the component accepts.
                        wa.set("BLOB_MetafileConversion_Default_View", (int)view);
                        // Origin and size are only sent when a geometry is given and its OriginX
                        // is above zero; an origin of zero or less leaves the component's own
                        // extent in place.
                        if (metafileGeometry != null && metafileGeometry.OriginX > 0)
                        {
                            wa.set("BLOB_MetafileConversion_Origin_X", metafileGeometry.OriginX);
                            wa.set("BLOB_MetafileConversion_Origin_Y", metafileGeometry.OriginY);
                            wa.set("BLOB_MetafileConversion_Width", metafileGeometry.Width);
                            wa.set("BLOB_MetafileConversion_Height", metafileGeometry.Height);
                        }
                        break;
                    case WTCompViewType.GroupPic:
                        wa.set("ActiveXDisplay_Flags", 0x06);
                        wa.set("BLOB_ForceConvertMetafile", false);
                        break;
                }
                wa.run(wtc);
            }
            finally
            {
                // Runs even when wa was never created; wa is then null when released.
                Marshal.ReleaseComObject(wa);
            }
        }


        /// <summary>
        /// *
        /// write_dxf
        /// *
        /// write DXF from WTComp object
        /// </summary>
        /// <param name="filename">Filename to write to</param>
        /// <param name="xmlLocation"></param>
        /// <param name="metaFileGeometry"></param>
        public void write_dxf(string filename, string xmlLocation, IMetafileGeometry metaFileGeometry)
        {
            WTCOMPLib.WTComp_ActionClass wa = null;
            WTCOMPLib.WTComp_ActionClass viewAction = null;
            try
            {
                // The DXF1 view settings must be applied to the drawing before the DXF action, as
                // they set how the metafile is converted.
                set_config_by_view(WTCompViewType.DXF1, metaFileGeometry);

                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_DXF);
                wa.set("Filename", filename);

                viewAction = new WTCOMPLib.WTComp_ActionClass();
                viewAction.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_XML_CONFIG_LOAD);
                viewAction.set("Filename", xmlLocation);
                viewAction.set("view", "PicDraft1");

                // The XML view config is run into the action first so that the export uses the
                // "PicDraft1" view from that file.
                wa.run(viewAction);
                wa.run(wtc);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
                // Both actions are released in every path; unlike the other writers, failures here
                // are not wrapped in WTCompException.
                Marshal.ReleaseComObject(viewAction);
            }
        }


        /// <summary>
        /// Writes the tool DXF to an ASCII file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="xmlLocation"></param>
        public void write_tool_dxf(string filename, string xmlLocation)
        {
            WTCOMPLib.WTComp_ActionClass wa = null;
            WTCOMPLib.WTComp_ActionClass viewAction = null;
            try
            {
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_DXF);
                wa.set("Filename", filename);

                viewAction = new WTCOMPLib.WTComp_ActionClass();
                viewAction.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_XML_CONFIG_LOAD);
                viewAction.set("Filename", xmlLocation);
                // Same as write_dxf but with the "Tool" view and without applying any display
                // settings first.
                viewAction.set("view", "Tool");

                wa.run(viewAction);
                wa.run(wtc);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
                Marshal.ReleaseComObject(viewAction);
            }
        }

        /// <summary>
        /// read_dxf - reads the DXF from the ASCII file 
        /// </summary>
        /// <param name="filename">Name of the ASCII file, containing DXF</param>
        /// <param name="viewName">for example - Metafile_Coil_Curve_Data</param>
        public object read_dxf(string filename, string viewName, string xmlLocation)
        {
            WTCOMPLib.WTComp_Action waDXF = null;
            WTCOMPLib.WTComp_Action viewAction = null;
            WTCOMPLib.WTComp_Action wa = null;
            object result = null;
            try
            {
                waDXF = new WTCOMPLib.WTComp_ActionClass();
                waDXF.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_DXF_IMPORT);
                waDXF.set("Filename", filename);
                // Imported DXF coordinates are taken as metric.
                waDXF.set("Unit", "metric");

                viewAction = new WTCOMPLib.WTComp_ActionClass();
                viewAction.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_XML_CONFIG_LOAD);
                viewAction.set("Filename", xmlLocation);
                viewAction.set("view", viewName);

                //using view 
                waDXF.run(viewAction);
                waDXF.run(wtc);

                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_METAFILE);
                wa.run(viewAction);
                wa.run(wtc);

                result = wtc.value;
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while reading dxf to WTComp object", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(waDXF);
                Marshal.ReleaseComObject(viewAction);
                Marshal.ReleaseComObject(wa);
            }
            return result;
        }
        /// <summary>
        /// Uses the enum member's name as the view name in the XML config.
        /// </summary>
        public object read_dxf(string filename, DXFViewConfig viewName, string xmlLocation)
        {
            return read_dxf(filename, viewName.ToString(), xmlLocation);
        }

        /// <summary>
        /// *
        /// read_picture
        /// *
        /// Get picture Metafile as byte array
        /// </summary>
        /// <param name="filename">file name to get source from</param>
        /// <returns>WTComp object as byte array</returns>
        public byte[] read_picture(string filename)
        {
            byte[] result = null;
            WTCOMPLib.WTComp_Action wa = null;
            try
            {
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_PICTURE);
                wa.set("Filename", filename);
                wa.run(wtc);

                // Throws if the component's value is not a byte array after the read.
                result = (byte[])wtc.value;
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while reading picture to WTComp object", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
            }
            return result;
        }

        /// <summary>
        /// Reads the TOOL picture.
        /// </summary>
        /// <param name="filename">Path to the ascii file containing the metafile</param>
        public void read_tool_picture(string filename)
        {
            WTCOMPLib.WTComp_Action wa = null;
            try
            {
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_ACTIVEX_DISPLAY);
                // Turns off forced metafile conversion before loading, then reuses the same action
                // as a PICTURE read; the result stays in the COM object and is not returned.
                wa.set("BLOB_ForceConvertMetafile", false);
                wa.run(wtc);
                
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_PICTURE);
                wa.set("Filename", filename);
                wa.run(wtc);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while reading picture to WTComp object", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
            }
        }

        /// <summary>
        /// *
        /// get_jpeq
        /// *
        /// Convert WTComp to JPEG
        /// </summary>
        /// <param name="width">Size in pixels</param>
        /// <param name="height">Size in pixels</param>
        /// <param name="quality">min = 0 , max = 100</param>
        /// <returns>Jpeg file as byte[] array</returns>
        /// <example>
        /// WTComp wt = new WTComp();
        /// Set DXF control with image ex data
        /// wt.set_bin_data(bytes[]);
        /// Get Jpg image
        /// byte[] noParallels = wt.get_jpeg(682, 256, 100);
        /// byte[] parallels = wt.get_jpeg(91, 69, 100); 
        /// image.Source = HelperFunctions.ImageSourceFromByteArray(parallels);
        /// </example>
        public byte[] get_jpeg(int width, int height, int quality)
        {
            byte[] result = null;
            WTCOMPLib.WTComp_Action wa = null;
            try
            {
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_JPEG);
                wa.set("Width", width.ToString());
                wa.set("Height", height.ToString());
                wa.set("Quality", quality.ToString());
                wa.run(wtc);

                // The JPEG comes back on the action's "BlobArray" property, not in wtc.value, so
                // the loaded drawing is left unchanged.
                result = (byte[])wa.get("BlobArray");
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while getting jpg from WTComp object", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
            }
            return result;
        }


        public void exportPicture(byte[] picture, String filePathName)
        {
            try
            {
                // Creates or overwrites the file; the streams are not closed if Write throws.
                FileStream objfilestream = new FileStream(filePathName, FileMode.Create, FileAccess.Write);
                BinaryWriter srPic = new BinaryWriter(objfilestream);
                srPic.Write(picture);
                srPic.Close();
                objfilestream.Close();
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while exporting a picture from WTComp object", ex);
            }
        }

        /// <summary>
        /// *
        /// get_png
        /// *
        /// Convert WTComp to PNG
        /// </summary>
        /// <param name="width">Image size (width)</param>
        /// <param name="height">Image size (height)</param>
        /// <param name="quality">Image quality</param>
        /// <returns>Png file as byte[] array</returns>
        /// <example>
        /// WTComp wt = new WTComp();
        /// Set DXF control with image ex data
        /// wt.set_bin_data(bytes[]);
        /// Get Png image
        /// byte[] noParallels = wt.get_png(682, 256, 100);
        /// byte[] parallels = wt.get_png(91, 69, 100);
        /// image.Source = HelperFunctions.ImageSourceFromByteArray(parallels);
        /// </example>
        public byte[] get_png(int width, int height, int quality)
        {
            string tempFile = null;
            try
            {
                // GetTempFileName creates an empty file; it is deleted and ".png" is added so
                // write_png writes a new file with that extension.
                tempFile = Path.GetTempFileName();
                File.Delete(tempFile);
                tempFile = tempFile + ".png";
                this.write_png(tempFile, width, height, quality);

                byte[] result = new byte[0];
                FileStream fs = File.Open(tempFile, FileMode.Open, FileAccess.Read);
                result = new byte[fs.Length];
                // A single Read is relied on to return the whole file.
                fs.Read(result, 0, (int)fs.Length);
                fs.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while writing png from WTComp object", ex);
            }
            finally
            {
                // Removes the temporary PNG whether or not the read worked.
                if (tempFile != null)
                    File.Delete(tempFile);
            }
        }


        /// <summary>
        /// Retrieve the type of the WTComp
        /// </summary>
        /// <param name="wtcomp_bytes"></param>
        /// <returns></returns>
        public object GetWTCompType(byte[] wtcomp_bytes)
        {
            WTCOMPLib.WTComp_Action wa = null;
            try
            {
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_TYPE);
                // The blob is set on the action and run against a throwaway object, so the loaded
                // drawing is not touched.
                wa.set("blob", wtcomp_bytes);
                wa.run(new object());
                return wa.get("type");
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing GetType()", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
            }
        }

        /// <summary>
        /// Copy WTComp with it's offsets to the clipboard
        /// </summary>
        /// <param name="wtcomp_bytes"></param>
        public void CopyToClipboard(byte[] wtcomp_bytes)
        {
            WTCOMPLib.WTComp_Action wa = null;
            try
            {
                // Loads the bytes into this object first, so the drawing held before the call is
                // replaced.
                set_bin_data(wtcomp_bytes);

                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_INTERCHANGE);
                // Exports as the "wtcomp_compressed" package format.
                wa.set("package_type", "wtcomp_compressed");
                wa.set("action", "export");
                wa.run(wtc);

            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing CopyToClipboard(WTComp)", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
            }
        }

        /// <summary>
        /// Paste WTComp from clipboard
        /// </summary>
        /// <returns></returns>
        public byte[] PasteFromClipboard()
        {
            WTCOMPLib.WTComp_Action wa = null;
            try
            {
                //if we put old metafile into clipboard, new metafile will retrieve it (BLOB_Write_OLD_Picture_Format = 0 is default)               
                wa = new WTCOMPLib.WTComp_ActionClass();
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_ACTIVEX_DISPLAY);
                // The old picture format flag is set before importing so that a clipboard holding
                // old metafiles can also be read.
                wa.set("BLOB_Write_OLD_Picture_Format", true);
                wa.run(wtc);
                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_INTERCHANGE);
                wa.set("action", "import");
                wa.run(wtc);

                return (byte[])wtc.value;
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing PasteFromClipboard()", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
            }
        }


        /// <summary>
        /// Retrieves private variables according to the config used in the WTComp circumventing the XML config file
        /// </summary>
        public class WTCompDictionary
        {
            /// <summary>
            /// Variables used in code to parameterize the usage of the WTComp
            /// </summary>
            private WTCOMPLib.WTComp_Collection collection;


            public WTCompDictionary(object coll)
            {
                collection = (WTCOMPLib.WTComp_Collection)coll;
            }

            /// <summary>
            /// Get a single value from the WTComp
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public float GetSingle(string name)
            {
                // DBNull reads as 0 here; use GetNullableSingle to tell a missing value apart from
                // zero.
                return Convert.ToSingle(GetValue(name, 0));
            }


            /// <summary>
            /// Get a single value from the WTComp
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public Single? GetNullableSingle(string name)
            {
                object value = GetValue(name, null);
                if (value == null)
                    return null;
                else
                    return Convert.ToSingle(value);
            }

            /// <summary>
            /// Get a short from the WTComp
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public short GetShort(string name)
            {
                return Convert.ToInt16(GetValue(name, 0));
            }

            public int? GetNullableInt(string name)
            {
                object value = GetValue(name, null);
                if (value == null)
                    return null;
                else
                    return Convert.ToInt32(value);
            }

            /// <summary>
            /// Get a bool value from the WTComp
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public bool GetBool(string name)
            {
                return Convert.ToBoolean(GetValue(name, false));
            }

            /// <summary>
            /// Get a string value from the WTComp
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public string GetString(string name)
            {
                object o = GetValue(name, null);
                if (o == null)
                    return null;
                else
                    return o.ToString();
            }

            protected object GetValue(string name, object defValue)
            {
                try
                {
                    // The indexer is read twice, once for the DBNull test and once for the result.
                    if (collection[name] == DBNull.Value)
                        return defValue;
                    else
                        return collection[name];
                }
                catch (Exception)
                {
                    // Any failure of the lookup, including an unknown name, becomes WTException
                    // and the original error is dropped.
                    throw new WTException("Value \"" + name + "\" not found in WTComp_Collection");
                }
            }

            public int Count
            {
                get { return collection.Count; }
            }

            /// <summary>
            /// The collection is only released by the finalizer.
            /// </summary>
            ~WTCompDictionary()
            {
                Marshal.ReleaseComObject(collection);
            }
        }

        /// <summary>
        /// Read the partList pictures using WTComp
        /// </summary>
        /// <param name="wtdp">Data provider to query the data from</param>
        /// <param name="originL">set "false" if rotation is mirror symmetric to x-axis</param>
        /// <param name="toolNr">ToolNr to build the picture for</param>
        /// <param name="xmlLocation">Path to the XML view config</param>
        /// <param name="valueCollections">Output parameter returning the collections with the values needed for the picture</param>
        /// <returns></returns>
        public byte[] partPicsBuild(WTDataProvider wtdp, bool originL, long toolNr, string xmlLocation, out WTCompDictionary[] valueCollections)
        {
            WTCOMPLib.WTComp_Action wa = null;
            WTCOMPLib.WTComp_Action viewAction = null;
            try
            {
                // OleDb providers pass their own connection string; all others use the one from
                // the link source.
                string connection = !(wtdp is WTOleDbDataProvider) ? wtdp.ConnectionStringFromLinkSource : wtdp.ConnectionString;
                string partlistquery = wtdp.GetQuery.S_PartListQuery(toolNr); 

                wa = new WTCOMPLib.WTComp_ActionClass();
                viewAction = new WTCOMPLib.WTComp_ActionClass();
                viewAction.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_XML_CONFIG_LOAD);
                viewAction.set("filename", xmlLocation);

                wa.type(WTCOMPLib.tagWTCompActionType.WTCompActionType_ASSEMBLE);
                wa.set("driver", "ADO");
                wa.set("connection", connection);
                // The literal "aString" must be kept as it is.
                wa.set("toolsquery", "aString"); //Must be set to the value above, otherwise WTComp won't work
                if (!originL)
                    wa.set("axis_angle", 180);
                wa.set("partlistquery", partlistquery);

                // The view config is run first, then the assemble action builds the part picture
                // into wtc.value.
                wa.run(viewAction);
                wa.run(wtc);

                WTCompDictionary assemblingResults = new WTCompDictionary(wa.get("assembling_results"));
                // With zero parts, valueCollections is null instead of an empty array, so callers
                // must check for null.
                if (assemblingResults.GetSingle("partsCount") > 0)
                {
                    // Order is fixed: cutter part, names-giving part, then the assembling results.
                    valueCollections = new WTCompDictionary[3] { 
						new WTCompDictionary(wa.get("cutter_part")),
						new WTCompDictionary(wa.get("namesgiving_part")),
						assemblingResults };
                }
                else
                {
                    //In case of no rows returned by the PartList query valueCollections are empty
                    valueCollections = null;
                }

                return (byte[])wtc.value;
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing partPicsBuild()", ex);
            }
            finally
            {
                Marshal.ReleaseComObject(wa);
                Marshal.ReleaseComObject(viewAction);
            }
        }

        /// <summary>
        /// *
        /// WTCompConvert
        /// Convert WTComp_object field, which stored in database as a sequence of bytes to 
        /// image source in JPEG or PNG
        /// *
        /// dTable - "raw" DataTable
        /// wtCompFields - fields to apply conversion to
        /// outputFormat - image format
        /// progressIndicator - the same ProgressIndicator as used in the dTable creation
        /// </summary>
        public static void WTCompConvert(DataTable dTable, List<BlobFieldDescription> wtCompFields,
            WTCompOutputFormat outputFormat, IProgressIndicator progressIndicator)
        {
            Exception ex = null;

            // With no BLOB columns the table is returned untouched, before a COM object is made or
            // the progress indicator shown.
            if (wtCompFields.Count == 0)
            {
                //There is no BLOB columns to convert to image
                return;
            }

            // One WTComp is reused for every cell; each set_bin_data replaces the drawing before
            // it is converted.
            WTComp wt = new WTComp();
            if (dTable.Rows.Count > 0)
            {
                progressIndicator.Show();
                progressIndicator.Init(1, dTable.Rows.Count, 1, 1);
                foreach (DataRow row in dTable.Rows)
                {
                    foreach (BlobFieldDescription wtFieldDescr in wtCompFields)
                    {
                        // DBNull cells stay as they are.
                        if (row[wtFieldDescr.Name] != DBNull.Value)
                        {
                            try
                            {
                                wt.set_bin_data((byte[])row[wtFieldDescr.Name]);

                                switch (outputFormat)
                                {
                                    case WTCompOutputFormat.Jpg:
                                        // The cell's drawing bytes are replaced in place by the
                                        // image bytes, always at quality 100.
                                        row[wtFieldDescr.Name] = wt.get_jpeg(wtFieldDescr.Width, wtFieldDescr.Height, 100);
                                        break;
                                    case WTCompOutputFormat.Png:
                                        row[wtFieldDescr.Name] = wt.get_png(wtFieldDescr.Width, wtFieldDescr.Height, 100);
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                // A failing cell keeps its original bytes and the loop goes on;
                                // only the last error is kept and rethrown after all rows.
                                ex = e;
                                //covering exception while converting dataTable                        
                            }
                        }
                    }
                    // One step per row, matching the Init range of 1 to Rows.Count.
                    progressIndicator.PerformStep();
                }
                progressIndicator.Hide();
            }
            if (ex != null)
            {
                // Rethrowing with throw ex resets the stack trace to this line.
                throw ex;
            }
        }

        public static byte[] WTCompConvert(byte[] WTComp_object, WTCompOutputFormat outputFormat)
        {
            byte[] result = new byte[0];
            WTComp wt = new WTComp();
            try
            {
                wt.set_bin_data(WTComp_object);

                switch (outputFormat)
                {
                    case WTCompOutputFormat.Jpg:
                        // JPEG is asked for with size 0 by 0, while PNG uses a fixed 91 by 69.
                        result = wt.get_jpeg(0, 0, 100);
                        break;
                    case WTCompOutputFormat.Png:
                        result = wt.get_png(91, 69, 100);
                        break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        public bool isDrawing
        {
            get { return wtc.isDrawing(); }
        }
    }
}

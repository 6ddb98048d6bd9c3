/*
 * Wraps a COM imaging component that keeps one shared buffer object (wtc), through which pictures,
 * DXF drawings, clipboard data and assembled tool drawings are moved. The constructor first runs a
 * licence action and then creates the buffer, so every other member expects both to exist. Most
 * operations build a short-lived action object, choose its kind with type(), fill named settings
 * with set(), and run it against the buffer or against another action. Results are read back from
 * the buffer's value or from the action's get(). The action is released in a finally block, and
 * most failures are rethrown as WTCompException with the original as inner exception. Export and
 * read-back calls work on whatever the buffer holds at that moment, so data must be loaded into it
 * first.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Not exposed to COM clients. Each instance owns its own licence action and buffer, and every
    /// instance method reads or changes that one buffer, so an instance should not be shared
    /// between concurrent callers.
    /// </summary>
    [ComVisible(false)]
    public class WTComp
    {
        public const Int32 WTOLEWarningSize = 256000;
        public const Int32 WTOLELimitSize = 512000;
        public const string XMLConfigFileName = "WTComp.xml";

        /// <summary>
        /// The licence action is kept in a field for the instance's whole lifetime and is released
        /// only by the finalizer.
        /// </summary>
        protected WTCOMPLib.WTComp_Action wtc_license;
        /// <summary>
        /// The single buffer that loads, configurations and exports all act on; the value property
        /// reads and writes its contents directly.
        /// </summary>
        protected WTCOMPLib.WTComp wtc;

        public WTComp()
        {
            try
            {
                wtc_license = new WTCOMPLib.WTComp_ActionClass();
                wtc_license.type(WTCOMPLib.tagWTCompActionType.wtaLicense);
                wtc_license.set("owner", "Sample Tooling Ltd");
                wtc_license.set("key", "YOUR_LICENSE_KEY");
                // The licence action works on no buffer, so a new plain object fills run's
                // required argument.
                object unused = new object();
                wtc_license.run(unused);

                // instanciate WTComp object library
                wtc = new WTCOMPLib.WTCompClass();
            }
            catch (Exception ex)
            {
                // If licensing or buffer creation fails, no instance is returned; the caller gets
                // a WTCompException with the COM error as inner exception.
                throw new WTCompException("Error while instantiating WTComp object", ex);
            }
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~WTComp()
        {
            // Both COM references are released only when the garbage collector finalizes this
            // object. The class has no Dispose, so when they are freed depends on collection
            // timing.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(wtc_license);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(wtc);
        }

        /// <summary>
        /// Setzt die Konfiguration so, dass die Gruppenbilder zu platchleren sind
        /// </summary>
        public void setConfigForGroupPics()
        {
            // Passes no geometry, so only the group-picture settings are applied, with no
            // conversion area.
            set_config_by_view(wtc, WTCompViewType.GroupPic, null);
        }
        /// <summary>
        /// Setzt die Konfiguration so, dass die Bitmaps zu platchleren sind
        /// </summary>
        public void setConfigForBitmaps()
        {
            // Bitmap view with no geometry, so the metafile conversion area is left as the
            // component has it.
            set_config_by_view(wtc, WTCompViewType.Bitmap, null);
        }

        /// <summary>
        /// Set binary plain data to buffer.
        /// </summary>
        /// <param name="data"></param>
        public void set_bin_data(byte[] data)
        {
            try
            {
                // Loads raw bytes into the shared buffer; later exports such as write_png or
                // get_jpeg work on this content.
                wtc.putBLOB(data);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while filling WTComp buffer", ex);
            }
        }

        /// <summary>
        /// Write buffer (holding picture data) to png file.
        /// </summary>
        /// <param name="filename">fully qualified path, where the png will be written</param>
        /// <param name="width">desired width in pixels</param>
        /// <param name="height">desired height in pixels</param>
        /// <param name="quality">desired quality</param>
        public void write_png(string filename, int width, int height, int quality)
        {
            WTCOMPLib.WTComp_Action act = null;

            try
            {
                act = new WTCOMPLib.WTComp_ActionClass();
                act.type(WTCOMPLib.tagWTCompActionType.wtaGeneralConfig);
                // The first pass on this action is a general configuration that turns off forced
                // metafile conversion on the buffer before the export.
                act.set("BLOB_ForceConvertMetafile", false);
                act.run(wtc);

                // The same action object is reused: switching its type turns it into an image
                // export, which is then run on the configured buffer.
                act.type(WTCOMPLib.tagWTCompActionType.wtaImageExport);
                act.set("Filename", filename);
                // Sizes and quality are passed as decimal strings; for example width 640 becomes
                // "640".
                act.set("Width", width.ToString());
                act.set("Height", height.ToString());
                act.set("Quality", quality.ToString());
                act.run(wtc);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while writing png from WTComp object", ex);
            }
            finally
            {
                // Runs on success and on failure, so the action's COM reference is freed either
                // way.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(act);
            }
        }

        /// <summary>
        /// Sets the configuration for the given view type of the picture
        /// </summary>
        /// <param name="view">view type of the picture</param>
        /// <param name="metafileGeometry">optional conversion area</param>
        public void set_config_by_view(WTCompViewType view, IMetafileGeometry metafileGeometry)
        {
            // Instance form of the static overload, applied to this object's own buffer.
            set_config_by_view(wtc, view, metafileGeometry);
        }

        /// <summary>
        /// Static so that a buffer owned elsewhere can be configured the same way. It lets no
        /// exception be caught here, so component errors reach the caller unwrapped, unlike most
        /// methods in this class.
        /// </summary>
        public static void set_config_by_view(WTCOMPLib.WTComp wtc, WTCompViewType view, IMetafileGeometry metafileGeometry)
        {
            WTCOMPLib.WTComp_ActionClass setconfig = null;

            try
            {
                setconfig = new WTCOMPLib.WTComp_ActionClass();
                setconfig.type(WTCOMPLib.tagWTCompActionType.wtaGeneralConfig);
                // A view that matches none of the cases adds no settings, but the general-config
                // action is still run on the buffer.
                switch (view)
                {
                    case WTCompViewType.GroupPic:
                        setconfig.set("ActiveXDisplay_Flags", 5);
                        setconfig.set("BLOB_ForceConvertMetafile", false);
                        break;
                    case WTCompViewType.Bitmap :
                    case WTCompViewType.Bitmap19:
                        // The enum's numeric value is passed as the default conversion view, so
                        // Bitmap and Bitmap19 send different numbers.
                        setconfig.set("BLOB_MetafileConversion_Default_View", (int)view);                       
                        // set conversion area, if geometry is set
                        if(metafileGeometry != null && metafileGeometry.OriginX > 0)
                        {
                            // The area is applied only when geometry is given and OriginX is above
                            // zero. For example, OriginX 0 with Width 100 sends no area at all.
                            // OriginY is not checked.
                            setconfig.set("BLOB_MetafileConversion_Origin_X", metafileGeometry.OriginX);
                            setconfig.set("BLOB_MetafileConversion_Origin_Y", metafileGeometry.OriginY);
                            setconfig.set("BLOB_MetafileConversion_Width", metafileGeometry.Width);
                            setconfig.set("BLOB_MetafileConversion_Height", metafileGeometry.Height);
                        }
                        break;
                    case WTCompViewType.Tool :
                        setconfig.set("ActiveXDisplay_Flags", 6);
                        setconfig.set("BLOB_ForceConvertMetafile", false);
                        break;
                }
                setconfig.run(wtc);
            }
            finally
            {
                // Frees the configuration action whether or not the run succeeded.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(setconfig);
            }
        }

        /// <summary>
        /// Writes the buffer as a DXF file. Settings come from two places: the DXF1 view
        /// configuration applied to the buffer, and the "PicDraft1" view of the XML file. There is
        /// no catch, so component errors reach the caller unwrapped.
        /// </summary>
        public void write_dxf(string filename, string xmlLocation, IMetafileGeometry metaFileGeometry)
        {
            WTCOMPLib.WTComp_ActionClass dxfout = null;
            WTCOMPLib.WTComp_ActionClass xmlin = null;

            try
            {
                // init view for writing
                this.set_config_by_view(WTCompViewType.DXF1, metaFileGeometry);
                                
                // DXF output
                dxfout = new WTCOMPLib.WTComp_ActionClass();
                dxfout.type(WTCOMPLib.tagWTCompActionType.wtaDXFExport);
                dxfout.set("Filename", filename);

                // XML configuration of DXF outputs
                xmlin = new WTCOMPLib.WTComp_ActionClass();
                xmlin.type(WTCOMPLib.tagWTCompActionType.wtaConfig);
                xmlin.set("Filename", xmlLocation);
                xmlin.set("view", "PicDraft1");

                // The export action is first run against the configuration action, so the XML view
                // settings are loaded before it runs on the buffer and writes the file.
                dxfout.run(xmlin);
                dxfout.run(wtc);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(dxfout);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(xmlin);
            }
        }

        /// <summary>
        /// Same two-step export as write_dxf, but it skips the buffer view configuration and reads
        /// the "Tool" view from the XML file.
        /// </summary>
        public void write_tool_dxf(string filename, string xmlLocation)
        {
            WTCOMPLib.WTComp_ActionClass dxfout = null;
            WTCOMPLib.WTComp_ActionClass xmlin = null;

            try
            {
                // DXF output
                dxfout = new WTCOMPLib.WTComp_ActionClass();
                dxfout.type(WTCOMPLib.tagWTCompActionType.wtaDXFExport);
                dxfout.set("Filename", filename);

                // XML configuration of DXF outputs
                xmlin = new WTCOMPLib.WTComp_ActionClass();
                xmlin.type(WTCOMPLib.tagWTCompActionType.wtaConfig);
                xmlin.set("Filename", xmlLocation);
                xmlin.set("view", "Tool");

                // Configuration first, then the export run on the buffer; swapping these would
                // export before the XML settings are loaded.
                dxfout.run(xmlin);
                dxfout.run(wtc);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(dxfout);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(xmlin);
            }
        }

        /// <summary>
        /// Imports a DXF file into the buffer in metric units, using the named XML view. It then
        /// runs a shape filter configured from the same XML action and returns the buffer's
        /// resulting value.
        /// </summary>
        public object read_dxf(string filename, string viewName, string xmlLocation)
        {
            WTCOMPLib.WTComp_Action dxfin = null;
            WTCOMPLib.WTComp_Action xmlin = null;
            WTCOMPLib.WTComp_Action shapeproc = null;
            object value = null;

            try
            {
                dxfin = new WTCOMPLib.WTComp_ActionClass();
                dxfin.type(WTCOMPLib.tagWTCompActionType.wtaDXFImport);
                dxfin.set("Filename", filename);
                dxfin.set("Unit", "metric");

                // XML configuration of DXF outputs
                xmlin = new WTCOMPLib.WTComp_ActionClass();
                xmlin.type(WTCOMPLib.tagWTCompActionType.wtaConfig);
                xmlin.set("Filename", xmlLocation);
                xmlin.set("view", viewName);

                // The import picks up the XML view settings before it reads the file into the
                // buffer.
                dxfin.run(xmlin);
                dxfin.run(wtc);

                shapeproc = new WTCOMPLib.WTComp_ActionClass();
                shapeproc.type(WTCOMPLib.tagWTCompActionType.wtaShapeFilter);
                // The shape filter reuses the XML configuration action and then runs on the
                // freshly imported buffer, so it must come after the import.
                shapeproc.run(xmlin);
                shapeproc.run(wtc);

                value = wtc.value;
            }
            catch (Exception ex)
            {
                // Any failure, in either import or filtering, is rethrown as WTCompException;
                // value is returned only on success.
                throw new WTCompException("Error while reading dxf to WTComp object", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(dxfin);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(xmlin);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeproc);
            }
            return value;
        }

        public object read_dxf(string filename, DXFViewConfig viewName, string xmlLocation)
        {
            // The enum member's name becomes the XML view name, so the names must match views
            // defined in the XML file.
            return read_dxf(filename, viewName.ToString(), xmlLocation);
        }

        public byte[] read_picture(string filename )
        {
            byte[] b = null;
            WTCOMPLib.WTComp_Action act = null;

            try
            {
                act = new WTCOMPLib.WTComp_ActionClass();
                act.type(WTCOMPLib.tagWTCompActionType.wtaImageImport);
                act.set("Filename", filename);
                // Loads the image file into the shared buffer, replacing what the rest of the
                // class will export.
                act.run(wtc);

                // A null value yields null. A value that is not a byte array throws
                // InvalidCastException, which is wrapped below.
                b = (byte[])wtc.value;
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while reading picture to WTComp object", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(act);
            }
            return b;
        }

        /// <summary>
        /// Like read_picture, but it first turns off forced metafile conversion and returns
        /// nothing. The loaded picture stays in the buffer for later exports.
        /// </summary>
        public void read_tool_picture(string filename)
        {
            WTCOMPLib.WTComp_Action dxfin = null;

            try
            {
                dxfin = new WTCOMPLib.WTComp_ActionClass();
                dxfin.type(WTCOMPLib.tagWTCompActionType.wtaGeneralConfig);
                dxfin.set("BLOB_ForceConvertMetafile", false);
                dxfin.run(wtc);

                // The general-config action is reused as an image import by changing its type.
                dxfin.type(WTCOMPLib.tagWTCompActionType.wtaImageImport);
                dxfin.set("Filename", filename);
                dxfin.run(wtc);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while reading picture to WTComp object", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(dxfin);
            }
        }

        /// <summary>
        /// Encodes the buffer to bytes in memory instead of a file. The result is read from the
        /// action's "BlobArray" entry, not from the buffer's value.
        /// </summary>
        public byte[] get_jpeg(int width, int height, int quality)
        {
            byte[] ret = null;
            WTCOMPLib.WTComp_Action act = null;

            try
            {
                act = new WTCOMPLib.WTComp_ActionClass();
                act.type(WTCOMPLib.tagWTCompActionType.wtaImageStreamExport);
                act.set("Width", width.ToString());
                act.set("Height", height.ToString());
                act.set("Quality", quality.ToString());
               
                act.run(wtc);
                // The result is read before the action is released in finally, since it belongs to
                // the action.
                ret = (byte[])act.@get("BlobArray");
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while getting jpg from WTComp object", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(act);
            }


            return ret;
        }



        /// <summary>
        /// Writes picture data to a file.
        /// </summary>
        /// <param name="picture"></param>
        /// <param name="filePathName"></param>
        public void exportPicture(byte[] picture, string filePathName)
        {
            try
            {
                FileStream fs = new FileStream(filePathName, FileMode.Create, FileAccess.Write);
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(picture);
                bw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while exporting a picture from WTComp object", ex);
            }
        }
        /// <summary>
        /// Gets the WTComp type of the given data.
        /// </summary>
        public object GetWTCompType(byte[] wtcomp_bytes)
        {
            WTCOMPLib.WTComp_ActionClass action = null;

            try
            {
                action = new WTCOMPLib.WTComp_ActionClass();
                action.type(WTCOMPLib.tagWTCompActionType.wtaBLOBInfo);
                action.set("blob", wtcomp_bytes);
                object unused = new object();
                action.run(unused);

                // The value is read while still inside try, so the finally release happens after
                // get and before the caller receives the result.
                return action.get("type");
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing GetType()", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(action);
            }
        }

        /// <summary>
        /// Overwrites the shared buffer with the given bytes and exports it to the clipboard. After
        /// this call the buffer holds these bytes.
        /// </summary>
        public void CopyToClipboard(byte[] wtcomp_bytes)
        {
            WTCOMPLib.WTComp_ActionClass action = null;

            try
            {
                // A failure here is already a WTCompException; the catch below wraps it once more.
                set_bin_data(wtcomp_bytes);
                action = new WTCOMPLib.WTComp_ActionClass();
                action.type(WTCOMPLib.tagWTCompActionType.wtaClipboard);
                action.set("package_type", "wtcomp_compressed");
                action.set("action", "export");
                action.run(wtc);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing CopyToClipboard(WTComp)", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(action);
            }
        }
        public byte[] PasteFromClipboard()
        {
            WTCOMPLib.WTComp_ActionClass action = null;
            try
            {
                action = new WTCOMPLib.WTComp_ActionClass();
                action.type(WTCOMPLib.tagWTCompActionType.wtaGeneralConfig);
                // The old picture format setting is applied to the buffer before the clipboard
                // import, so the bytes read back use that format.
                action.set("BLOB_Write_OLD_Picture_Format", true);
                action.run(wtc);

                action.type(WTCOMPLib.tagWTCompActionType.wtaClipboard);
                action.set("action", "import");
                action.run(wtc);

                // The clipboard content lands in the shared buffer and is returned from there. It
                // stays in the buffer after the call.
                return (byte[])(wtc.value);
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing PasteFromClipboard()", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(action);
            }
        }

        /// <summary>
        /// Assembles a tool drawing from database rows through the component. It returns the buffer
        /// bytes and, when parts were found, three result collections: cutter, name-giving and
        /// combined. The out array is null when the part count is not above zero.
        /// </summary>
        public byte[] partPicsBuild(WTDataProvider wtdp, bool originL, long toolNr, string xmlLocation, out WTCompDictionary[] valueCollections)
        {
            WTCOMPLib.WTComp_ActionClass action = null;
            WTCOMPLib.WTComp_ActionClass config = null;
            WTCompDictionary[] dicts = null;
            byte[] b = null;
                
            try
            {
                string connectionString = wtdp.CurrentConnectionString;
                // The default query uses Access-style IIf and the ! operator. The tool number is
                // formatted into the WHERE clause, and rows come in ToolParts.Pos order. Clutch is
                // forced false for adapters, DMC and CLength become 0 for MaskNr 17 or 18, and
                // XInfluence uses AdjXVal unless it is zero.
                string toolsquery = String.Format(@"SELECT ToolParts.AdjDMVal, ToolParts.AdjZVal, ToolParts.AdjArcVal, ToolParts.AdjXVal, Parts.ID, Parts.Cutter, Parts.AddOn, Parts.NameGiving, Parts.Adapter, IIf(Parts.Adapter,False,Parts.Clutch) AS Clutch, Parts.MeasurePoint, Parts.NonMetric, IIf([Parts].[MaskNr]=17 Or [Parts].[MaskNr]=18,0,[Parts].[DMC]) AS DMC, Parts.AdjDM, Parts.DMChange, Parts.DMMin, Parts.KeyWord,Parts.CRadius,Parts.MaskNr,Parts.CMainArc,Parts.CFreeArc,Parts.CArc,Parts.CWidth,Parts.DMNose,Parts.Teeth,Parts.Descript,Parts.Design,Parts.UClass,Parts.CenterCut,Parts.Sense,Parts.Sort,Parts.UNorm, IIf([Parts].[MaskNr]=17 Or [Parts].[MaskNr]=18,0,[Parts].[CLength]) AS CLength, Parts.Length, Parts.ZInfluence, Parts.AutoZ, IIf([adjxval]<>0,[adjxval],[Parts]![xinfluence]) AS XInfluence, IIf(ToolParts.AdjArcVal<>0,True,False) AS AdjArc, Parts.ArcInfluence, Parts.DMConflict, Parts.ZConflict, Parts.ZNose, Parts.Weight, Parts.OPrice, PartPics.PicDraft1, PartPics.Ref1Z, PartPics.Ref1X, PartPics.Size1Z, PartPics.Size1X, PartPics.PicDraft2, PartPics.Ref2Z, PartPics.Ref2X, PartPics.Size2Z, PartPics.Size2X, PartPics.Nr, PartPics.ID FROM PartPics RIGHT JOIN (Tools INNER JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON Tools.Nr = ToolParts.ToolNr) ON PartPics.ID = Parts.PartPicID WHERE (((Tools.Nr)={0})) ORDER BY Tools.Nr, ToolParts.Pos;", toolNr);

                // A link source starting with "DRIVER", in any letter case, switches both the
                // connection string and the SQL dialect.
                if (wtdp.getLinkSource().StartsWith("DRIVER",StringComparison.InvariantCultureIgnoreCase))
                {
                    connectionString = wtdp.getLinkSource();
                    // Same columns and rules written with CASE instead of IIf, and Parts.ID
                    // aliased explicitly. For example, AdjArcVal 0 gives AdjArc 0, and any other
                    // value gives 1.
                    toolsquery = String.Format(@"SELECT ToolParts.AdjDMVal, ToolParts.AdjZVal, ToolParts.AdjArcVal, ToolParts.AdjXVal, Parts.ID AS [Parts.ID], Parts.Cutter, Parts.AddOn, Parts.NameGiving, Parts.Adapter, CASE Parts.Adapter WHEN 0 THEN Parts.Clutch ELSE 0 END AS Clutch, Parts.MeasurePoint, Parts.NonMetric, CASE [Parts].[MaskNr] WHEN 17 THEN 0 WHEN 18 THEN 0 ELSE [Parts].[DMC] END AS DMC, Parts.AdjDM, Parts.DMChange, Parts.DMMin, Parts.KeyWord,Parts.CRadius,Parts.MaskNr,Parts.CMainArc,Parts.CFreeArc,Parts.CArc,Parts.CWidth,Parts.DMNose, Parts.Teeth,Parts.Descript,Parts.Design,Parts.UClass,Parts.CenterCut,Parts.Sense,Parts.Sort,Parts.UNorm, CASE [Parts].[MaskNr] WHEN 17 THEN 0 WHEN 18 THEN 0 ELSE [Parts].[CLength] END AS CLength, Parts.Length, Parts.ZInfluence, Parts.AutoZ, CASE [adjxval] WHEN 0 THEN [Parts].XInfluence ELSE[adjxval] END AS XInfluence, CASE ToolParts.AdjArcVal WHEN 0 THEN 0 ELSE 1 END AS AdjArc, Parts.ArcInfluence, Parts.DMConflict, Parts.ZConflict, Parts.ZNose, Parts.Weight, Parts.OPrice, PartPics.PicDraft1, PartPics.Ref1Z, PartPics.Ref1X, PartPics.Size1Z, PartPics.Size1X, PartPics.PicDraft2, PartPics.Ref2Z, PartPics.Ref2X, PartPics.Size2Z, PartPics.Size2X, PartPics.Nr, PartPics.ID FROM PartPics RIGHT JOIN (Tools INNER JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON Tools.Nr = ToolParts.ToolNr) ON PartPics.ID = Parts.PartPicID WHERE (((Tools.Nr)={0})) ORDER BY Tools.Nr, ToolParts.Pos;", toolNr);
                }

                action = new WTCOMPLib.WTComp_ActionClass();
                config = new WTCOMPLib.WTComp_ActionClass();
                config.type(WTCOMPLib.tagWTCompActionType.wtaConfig);
                config.set("filename", xmlLocation);
                action.type(WTCOMPLib.tagWTCompActionType.wtaTool);
                action.set("driver", "ADO");
                action.set("connection", connectionString);
                action.set("toolsquery", "aString");
                if(!originL)
                    action.set("axis_angle", 180);
                action.set("partlistquery", toolsquery);                

                // The XML configuration is applied to the tool action before it runs on the buffer
                // and queries the database.
                action.run(config);
                action.run(wtc);
                WTCompDictionary combinedCollection = new WTCompDictionary(action.@get("assembling_results"));
                // partsCount is read as a number; a missing entry throws, and a DBNull entry
                // counts as 0 and so yields a null out array.
                if(combinedCollection.GetSingle("partsCount") > 0)
                {
                    // The order is fixed: index 0 is the cutter part, 1 is the name-giving part, 2
                    // is the combined results. Callers index by position.
                    dicts = new WTCompDictionary[3];
                    dicts[0] = new WTCompDictionary(action.@get("cutter_part"));
                    dicts[1] = new WTCompDictionary(action.@get("namesgiving_part"));
                    dicts[2] = combinedCollection;
                    valueCollections = dicts;
                }
                else
                {
                    valueCollections = null;
                }

                // The assembled drawing is read from the shared buffer, and this happens whether
                // or not parts were found.
                b = (byte[])wtc.value;
            }
            catch (Exception ex)
            {
                throw new WTCompException("Error while executing partPicsBuild()", ex);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(action);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(config);
            }

            return b;
        }
        /// <summary>
        /// Typed read access to a COM result collection. Each getter goes through GetValue, which
        /// maps a DBNull entry to a default. For example, GetSingle on DBNull gives 0, while
        /// GetNullableInt gives null.
        /// </summary>
        public class WTCompDictionary
        {
            private WTCOMPLib.WTComp_Collection collection;
            public WTCompDictionary(object coll)
            {
                // An object that is not a collection fails this cast with InvalidCastException
                // when the dictionary is built.
                collection = (WTCOMPLib.WTComp_Collection)coll;
            }

            public float GetSingle(string name)
            {
                // Conversion errors, for example a text entry that is not a number, are thrown by
                // Convert here and are not wrapped in WTException.
                return Convert.ToSingle(this.GetValue(name, 0));
            }
            public Nullable<float> GetNullableSingle(string name)
            {
                object val = this.GetValue(name, null);
                if (val == null)
                    return null;
                else
                {
                    return Convert.ToSingle(val);
                }
            }
            public short GetShort(string name)
            {
                return Convert.ToInt16(this.GetValue(name, 0));
            }
            public Nullable<int> GetNullableInt(string name)
            {
                object val = this.GetValue(name, null);
                if (val == null)
                    return null;
                else
                {
                    return Convert.ToInt32(val);
                }
            }
            public bool GetBool(string name)
            {
                // A DBNull entry reads as false.
                return Convert.ToBoolean(this.GetValue(name, false));
            }
            public string GetString(string name)
            {
                object val = this.GetValue(name, null);
                if (val == null)
                    return null;
                else
                {
                    // Non-null values are returned in their ToString form, so numbers come back as
                    // text.
                    return val.ToString();
                }
            }
            protected object GetValue(string name, object defValue)
            {
                object value;

                try
                {
                    // The indexer is read a second time for the value. Any exception from it, such
                    // as an unknown name, becomes WTException naming the key.
                    if (this.collection[name] == Convert.DBNull)
                        value = defValue;
                    else
                        value = this.collection[name];
                }
                catch (Exception)
                {
                    throw new WTException("Value \"" + name + "\" not found in WTComp_Collection");
                }

                return value;
            }
            public int Count{
                get{
                    // Reads the COM collection directly, so errors here are not wrapped.
                    return collection.Count;
                }
            }
            ~WTCompDictionary()
            {
                // The collection is released only when this wrapper is finalized; there is no
                // earlier release.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(collection);
            }
        }
        /// <summary>
        /// Direct access to the buffer contents. Unlike most methods here, errors pass through
        /// unwrapped, and setting it replaces what later exports will use.
        /// </summary>
        public object value
        {
            get
            {
                return wtc.value;
            }
            set
            {
                wtc.value = value;
            }
        }
    }
}

/*
 * Builds a tool's outline from its part records in the database and writes it to an export file,
 * either as key/value .geo text or as DXF. CreateShape queries every part of one tool in
 * ToolParts.Pos descending order. FillGeo copies each row into one GEOBLOCK, converting lengths
 * between part and tool units through toInch. Geometrie.FillPartPoints then adds that part's
 * entities to the shared Geometrie.Contour array. After the contour is closed, checkLastContours
 * re-tags trailing vertical entities, and the chosen writer emits entities 1 through count-1.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.VisualBasic;

namespace quanolor
{
    static class ModCatPart
    {
        /// <summary>
        /// Unit flags of the row most recently read by FillGeo, true when the part or tool column
        /// says nonmetric. FillGeo sets them before its toInch calls, which read them, and after
        /// CreateShape they keep the last part's values.
        /// </summary>
        public static bool partInchFlag, toolInchFlag;

        /// <summary>
        /// The first row is read before any EOF check, so the query must return at least one row.
        /// ModMain.errorval gets a new number before each stage, so its value shows how far a run
        /// got. Output goes to ModMain.ExportFilePath(ToolID) in the format chosen by
        /// ModMain.ShapeOutType.
        /// </summary>
        internal static void CreateShape(int ToolID)
        {
            DAO.Recordset RS = null;
            string csql = string.Empty;
            Geometrie.GEOBLOCK geo = Geometrie.GEOBLOCK.CreateInstance();

            //---------------------------------------------------------------------------
            // Punktliste initialisieren und Datensatz holen
            //---------------------------------------------------------------------------

            Geometrie.Contour = new Geometrie.Entity[100]; // 99 maximum points possible

            // The fresh Contour array above has indexes 0..99 and entities are stored from index
            // 1, so a tool's whole outline has to fit in 99 entries.
            ModMain.errorval = 38;

            // SQL-String zusammensetzen
            csql = "SELECT Tools.nonmetric, tools.z1min, tools.z1max, tools.z1, tools.x1min, tools.x1max, tools.x1, Parts.*, " +
                "ToolParts.AdjDMVal, ToolParts.AdjDMVal, ToolParts.AdjZVal FROM Parts INNER JOIN (Tools INNER JOIN ToolParts ON Tools.Nr = ToolParts.ToolNr) " +
                "ON Parts.ID = ToolParts.PartID WHERE (((Tools.Nr)=" + ToolID.ToString() + ")) Order BY ToolParts.Pos DESC ;";

            // Datasatz für das Werkzeug aufmachen
            RS = ModMain.SelectRecordset(csql);

            // Rows come back with the highest ToolParts.Pos first, so that part is the one drawn
            // with the first-part flag below.
            ModMain.errorval = 39;

            // Parameter des Werkzeugs und des ersten Bauteils ermitteln
            FillGeo(RS, ref geo);

            ModMain.errorval = 391;

            // Punkte des ersten Bauteils berechnen
            int iContcount = 0;
            // FillPartPoints gets true only for the first part. Its returned count is overwritten
            // each time, and only the value from CloseKontur is used later.
            iContcount = Geometrie.FillPartPoints(ref geo, true);


            ModMain.errorval = 40;

            // Daten für das/die folgenden Bauteil(e) ermitteln
            RS.MoveNext();
            while (!RS.EOF)
            {
                // The same geo block is overwritten for each row, so each part is drawn from that
                // row's values.
                FillGeo(RS, ref geo);

                // Punkte der folgenden Bauteile berechnen
                iContcount = Geometrie.FillPartPoints(ref geo, false);
                RS.MoveNext();
            }


            // letzte Kontur schliessen
            iContcount = Geometrie.CloseKontur();


            ModMain.errorval = 41;


            // CloseKontur's result is an exclusive upper bound: entities 1 through iContcount-1
            // are valid, and both writers loop over exactly that range.
            checkLastContours(iContcount);


            // Kontur auf den angeforderten Typ ausgeben
            int endval = 0;
            int dxfcolor = 0;
            string dxfclass = string.Empty;
            StreamWriter outfile;

            // Any ShapeOutType other than geo produces DXF.
            switch (ModMain.ShapeOutType)
            {
                case OutType.geo:
                    {
                        ModMain.errorval = 430;

                        // StreamWriter(path) replaces any existing file at that path.
                        outfile = new StreamWriter(ModMain.ExportFilePath(ToolID));
                        ModMain.errorval = 431;

                        // .geo-Datei schreiben
                        endval = 0;
                        if ((Geometrie.Contour[1].pa.x != 0) || (Geometrie.Contour[1].pa.y != 0))
                        {
                            if (Geometrie.Contour[1].EntType == 0)
                            {
                                outfile.WriteLine("TYPE=0");
                                outfile.WriteLine("P1X=" + sform(0));
                                outfile.WriteLine("P1Y=" + sform(0));
                                outfile.WriteLine("P2X=" + sform(0));
                                outfile.WriteLine("P2Y=" + sform(0));
                                outfile.WriteLine("ISCUT=" + Geometrie.Contour[1].isCut.ToString());
                                outfile.WriteLine("ENDEntity");

                                outfile.WriteLine("TYPE=1");
                                outfile.WriteLine("P1X=" + sform(0f));
                                outfile.WriteLine("P1Y=" + sform(0f));
                                outfile.WriteLine("P2X=" + sform(Geometrie.Contour[1].pa.x));
                                outfile.WriteLine("P2Y=" + sform(Geometrie.Contour[1].pa.y));
                                outfile.WriteLine("ISCUT=" + Geometrie.Contour[1].isCut.ToString());
                                outfile.WriteLine("ENDEntity");
                                endval = 1;
                            }
                        }
                        // Jetzt normale Bearbeitung.
                        for (int i = 1 + endval; i <= iContcount - 1; i++)
                        {
                            // Each record is TYPE, both end points and ISCUT, closed by ENDEntity.
                            // Entities with EntType above 1 also carry the PMID and mid points,
                            // the sa/ea angles and the radius.
                            outfile.WriteLine("TYPE=" + Geometrie.Contour[i].EntType.ToString());
                            outfile.WriteLine("P1X=" + sform(Geometrie.Contour[i].pa.x));
                            outfile.WriteLine("P1Y=" + sform(Geometrie.Contour[i].pa.y));
                            outfile.WriteLine("P2X=" + sform(Geometrie.Contour[i].pe.x));
                            outfile.WriteLine("P2Y=" + sform(Geometrie.Contour[i].pe.y));
                            outfile.WriteLine("ISCUT=" + Geometrie.Contour[i].isCut.ToString());
                            if (Geometrie.Contour[i].EntType > 1)
                            {
                                outfile.WriteLine("PMIDX=" + sform(Geometrie.Contour[i].PMID.x));
                                outfile.WriteLine("PMIDY=" + sform(Geometrie.Contour[i].PMID.y));
                                outfile.WriteLine("MIDX=" + sform(Geometrie.Contour[i].mid.x));
                                outfile.WriteLine("MIDY=" + sform(Geometrie.Contour[i].mid.y));
                                outfile.WriteLine("SA=" + sform(Geometrie.Contour[i].sa));
                                outfile.WriteLine("EA=" + sform(Geometrie.Contour[i].ea));
                                outfile.WriteLine("RAD=" + sform(Geometrie.Contour[i].r));
                            }
                            outfile.WriteLine("ENDEntity");
                        }

                        outfile.Close();

                        ModMain.errorval = 432;
                    }
                    break;

                default:
                    {
                        ModMain.errorval = 42;

                        outfile = new StreamWriter(ModMain.ExportFilePath(ToolID));
                        ModMain.errorval = 43;

                        // DXF-Datei wird geschrieben

                        // DXF-Header raus
                        dxfout.PutHeader(outfile);

                        ModMain.errorval = 44;

                        // DXF-Entities raus
                        ModMain.errorval = 45;

                        // Schleife für die Entities
                        for (int i = 1; i <= iContcount - 1; i++)
                        {
                            // Layer-Daten setzen
                            switch (Geometrie.Contour[i].isCut)
                            {
                                // isCut 1, 2 and 3 choose the layer name and color. Any other
                                // value, such as 0, keeps dxfcolor and dxfclass from the previous
                                // entity, or 0 and an empty name for the first one.
                                case 1:  // cut
                                    dxfcolor = 2;
                                    dxfclass = "CUT";
                                    break;
                                case 2:  // shank
                                    dxfcolor = 170;
                                    dxfclass = "SHANK";
                                    break;
                                case 3:  // no cut
                                    dxfcolor = 7;
                                    dxfclass = "NOCUT";
                                    break;
                            }
                            ModMain.errorval = 46;

                            // Entities ausgeben
                            switch (Geometrie.Contour[i].EntType)
                            {
                                // Only EntType 1 (line) and 2 (arc) are written, so other types,
                                // including 0, produce no DXF entity. Arcs use mid as the centre
                                // with r, sa and ea, and PMID is not used here.
                                case 1:  // Line
                                    dxfout.PutLine(outfile, Geometrie.Contour[i].pa.x, Geometrie.Contour[i].pa.y,
                                        Geometrie.Contour[i].pe.x, Geometrie.Contour[i].pe.y, dxfcolor, dxfclass);
                                    break;

                                case 2:  // Arc
                                    dxfout.PutArc(outfile, Geometrie.Contour[i].mid.x, Geometrie.Contour[i].mid.y, Geometrie.Contour[i].r,
                                        Geometrie.Contour[i].sa, Geometrie.Contour[i].ea, dxfcolor, dxfclass);
                                    break;
                            }
                            ModMain.errorval = 47;
                        }

                        ModMain.errorval = 48;

                        // DXF-Datei beenden

                        dxfout.PutFooter(outfile);
                        ModMain.errorval = 49;

                        outfile.Close();

                        // vec.bat is looked up relative to the current working directory. When it
                        // exists, it is started hidden with the quoted export path as its
                        // argument, and the method does not wait for it.
                        if (System.IO.File.Exists("vec.bat"))
                        {
                            Process myproc = new Process();
                            myproc.StartInfo.FileName = "vec.bat";
                            myproc.StartInfo.Arguments = "\"" + ModMain.ExportFilePath(ToolID) + "\"";
                            myproc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            myproc.Start();
                        }
                    }
                    break;
            }

            ModMain.errorval = 50;

            // RS stays open through all file writing and is closed as the last step.
            RS.Close();
        }

        /// <summary>
        /// Formats with six decimals in the invariant culture, then rebuilds the string from the
        /// part before the last seven characters, a dot, and the last six. With invariant
        /// formatting this gives back the same text: 12.5f → "12.500000" → "12" + "." + "500000".
        /// For 0 the result is "0.000000", because of the 0 placeholder before the point.
        /// </summary>
        private static string sform(float z) // bestimmte Formatierung für Konturdatei
        {
            string s = string.Empty;

            try { s = z.ToString("###0.000000", System.Globalization.CultureInfo.InvariantCulture); }
            catch {; }

            return Strings.Left(s, s.Length - 7) + "." + Strings.Right(s, 6);
        }


        /// <summary>
        /// Converts a value from the part's unit to the tool's unit. An inch tool with a metric
        /// part divides by 25.4, a metric tool with an inch part multiplies by 25.4, and matching
        /// units return the value unchanged. Example: 50.8 with partInch false and toolInch true
        /// gives 2.0, and 2 with partInch true and toolInch false gives 50.8.
        /// </summary>
        internal static float toInch(float Val, bool partInch, bool toolInch)
        {
            if (toolInch)
            {
                if (!partInch)
                {
                    return Val / 25.4f;
                }
                else
                {
                    return Val;
                }
            }
            else
            {
                if (!partInch)
                {
                    return Val;
                }
                else
                {
                    return Val * 25.4f;
                }
            }
        }

        /// <summary>
        /// Copies the current recordset row into GEOM. A DBNull becomes 0, false, "" for ISONORM or
        /// "0" for KEYWORD. The unit flags are set first because every later toInch call reads
        /// them; in any other order a row would be converted with the previous row's units. The
        /// spin and contour angle columns (Spinarc, CArC, CFREEARC, CMAINARC) and the integer
        /// columns are stored without conversion. Columns named in both tables are addressed as
        /// parts. or tools.
        /// </summary>
        private static void FillGeo(DAO.Recordset RS, ref Geometrie.GEOBLOCK GEOM)
        {
            // BASIC Parameter
            GEOM.P_INCH = Convert.IsDBNull(RS.Fields["parts.nonmetric"].Value) ? false : Convert.ToBoolean(RS.Fields["parts.nonmetric"].Value);
            partInchFlag = GEOM.P_INCH;
            toolInchFlag = Convert.IsDBNull(RS.Fields["tools.nonmetric"].Value) ? false : Convert.ToBoolean(RS.Fields["tools.nonmetric"].Value);

            // A (short) cast unboxes the field value directly, so these columns must deliver a
            // 16-bit integer. The other numeric fields go through Convert and accept any numeric
            // type.
            GEOM.P_MASKNR = Convert.IsDBNull(RS.Fields["Masknr"].Value) ? (short)0 : (short)RS.Fields["Masknr"].Value;
            GEOM.P_MASKSUBNR = Convert.IsDBNull(RS.Fields["Maskssubnr"].Value) ? (short)0 : (short)RS.Fields["Maskssubnr"].Value;
            GEOM.P_MATCHM = Convert.IsDBNull(RS.Fields["MatchM1"].Value) ? (int)0 : (int)Convert.ToInt32(RS.Fields["MatchM1"].Value);
            GEOM.P_MATCHSIZE1 = toInch(Convert.IsDBNull(RS.Fields["MATCHSIZE1"].Value) ? 0f : Convert.ToSingle(RS.Fields["MATCHSIZE1"].Value), partInchFlag, toolInchFlag);
            GEOM.P_SPINARC = Convert.IsDBNull(RS.Fields["Spinarc"].Value) ? 0f : Convert.ToSingle(RS.Fields["Spinarc"].Value);
            GEOM.P_SPINDIR = Convert.IsDBNull(RS.Fields["Spindir"].Value) ? (short)0 : (short)RS.Fields["Spindir"].Value;

            GEOM.P_ZINFLUENCE = toInch(Convert.IsDBNull(RS.Fields["zinfluence"].Value) ? 0f : Convert.ToSingle(RS.Fields["zinfluence"].Value), partInchFlag, toolInchFlag);

            // Maße einzelner Parts
            GEOM.P_LENGTH = toInch(Convert.IsDBNull(RS.Fields["Length"].Value) ? 0f : Convert.ToSingle(RS.Fields["Length"].Value), partInchFlag, toolInchFlag);
            GEOM.P_CLENGTH = toInch(Convert.IsDBNull(RS.Fields["Clength"].Value) ? 0f : Convert.ToSingle(RS.Fields["Clength"].Value), partInchFlag, toolInchFlag);
            GEOM.P_USELENGTH = toInch(Convert.IsDBNull(RS.Fields["uselength"].Value) ? 0f : Convert.ToSingle(RS.Fields["uselength"].Value), partInchFlag, toolInchFlag);
            GEOM.P_ZNOSE = toInch(Convert.IsDBNull(RS.Fields["znose"].Value) ? 0f : Convert.ToSingle(RS.Fields["znose"].Value), partInchFlag, toolInchFlag);
            GEOM.P_ZCONFLICT = toInch(Convert.IsDBNull(RS.Fields["ZCONFLICT"].Value) ? 0f : Convert.ToSingle(RS.Fields["ZCONFLICT"].Value), partInchFlag, toolInchFlag);
            // P_LH1 is read from the same uselength column as P_USELENGTH.
            GEOM.P_LH1 = toInch(Convert.IsDBNull(RS.Fields["uselength"].Value) ? 0f : Convert.ToSingle(RS.Fields["uselength"].Value), partInchFlag, toolInchFlag);

            GEOM.P_ZMAX = toInch(Convert.IsDBNull(RS.Fields["ZMAX"].Value) ? 0f : Convert.ToSingle(RS.Fields["ZMAX"].Value), partInchFlag, toolInchFlag);
            GEOM.P_ZMIN = toInch(Convert.IsDBNull(RS.Fields["Zmin"].Value) ? 0f : Convert.ToSingle(RS.Fields["Zmin"].Value), partInchFlag, toolInchFlag);
            GEOM.P_Z1MAX = toInch(Convert.IsDBNull(RS.Fields["Z1MAX"].Value) ? 0f : Convert.ToSingle(RS.Fields["Z1MAX"].Value), partInchFlag, toolInchFlag);
            GEOM.P_Z1MIN = toInch(Convert.IsDBNull(RS.Fields["Z1min"].Value) ? 0f : Convert.ToSingle(RS.Fields["Z1min"].Value), partInchFlag, toolInchFlag);
            GEOM.P_Z1 = toInch(Convert.IsDBNull(RS.Fields["Z1"].Value) ? 0f : Convert.ToSingle(RS.Fields["Z1"].Value), partInchFlag, toolInchFlag);
            GEOM.P_X1MAX = toInch(Convert.IsDBNull(RS.Fields["X1max"].Value) ? 0f : Convert.ToSingle(RS.Fields["X1max"].Value), partInchFlag, toolInchFlag);
            GEOM.P_X1MIN = toInch(Convert.IsDBNull(RS.Fields["X1min"].Value) ? 0f : Convert.ToSingle(RS.Fields["X1min"].Value), partInchFlag, toolInchFlag);
            GEOM.P_X1 = toInch(Convert.IsDBNull(RS.Fields["x1"].Value) ? 0f : Convert.ToSingle(RS.Fields["x1"].Value), partInchFlag, toolInchFlag);

            GEOM.P_ADJZVAL = toInch(Convert.IsDBNull(RS.Fields["ADJZVAL"].Value) ? 0f : Convert.ToSingle(RS.Fields["ADJZVAL"].Value), partInchFlag, toolInchFlag);

            // Formatfunktionen
            GEOM.P_DMC = toInch(Convert.IsDBNull(RS.Fields["DMC"].Value) ? 0f : Convert.ToSingle(RS.Fields["DMC"].Value), partInchFlag, toolInchFlag);
            GEOM.P_DMNOSE = toInch(Convert.IsDBNull(RS.Fields["DMNOSE"].Value) ? 0f : Convert.ToSingle(RS.Fields["DMNOSE"].Value), partInchFlag, toolInchFlag);
            GEOM.P_DMCONFLICT = toInch(Convert.IsDBNull(RS.Fields["DMCONFLICT"].Value) ? 0f : Convert.ToSingle(RS.Fields["DMCONFLICT"].Value), partInchFlag, toolInchFlag);
            GEOM.P_NECKDIA = toInch(Convert.IsDBNull(RS.Fields["NECKDIA"].Value) ? 0f : Convert.ToSingle(RS.Fields["NECKDIA"].Value), partInchFlag, toolInchFlag);
            GEOM.P_ADJDMVAL = toInch(Convert.IsDBNull(RS.Fields["ADJdmval"].Value) ? 0f : Convert.ToSingle(RS.Fields["ADJdmval"].Value), partInchFlag, toolInchFlag);
            // DMCHANGE becomes a flag that is true for any nonzero value. Unit conversion cannot
            // change whether the value is zero.
            GEOM.P_DMCHANGE = toInch(!System.Convert.IsDBNull(RS.Fields["DMCHANGE"].Value) ? System.Convert.ToSingle(RS.Fields["DMCHANGE"].Value) : 0f, partInchFlag, toolInchFlag) != 0d ? true : false;

            // für Kontur-Parameter
            GEOM.P_CARC = Convert.IsDBNull(RS.Fields["CArC"].Value) ? 0f : Convert.ToSingle(RS.Fields["CArC"].Value);
            GEOM.P_CFREEARC = Convert.IsDBNull(RS.Fields["CFREEARC"].Value) ? 0f : Convert.ToSingle(RS.Fields["CFREEARC"].Value);
            GEOM.P_CMAINARC = Convert.IsDBNull(RS.Fields["CMAINARC"].Value) ? 0f : Convert.ToSingle(RS.Fields["CMAINARC"].Value);
            GEOM.P_CRADIUS = toInch(Convert.IsDBNull(RS.Fields["CRADIUS"].Value) ? 0f : Convert.ToSingle(RS.Fields["CRADIUS"].Value), partInchFlag, toolInchFlag);
            GEOM.P_CWIDTH = toInch(Convert.IsDBNull(RS.Fields["CWIDTH"].Value) ? 0f : Convert.ToSingle(RS.Fields["CWIDTH"].Value), partInchFlag, toolInchFlag);

            GEOM.P_TEETH = Convert.IsDBNull(RS.Fields["Teeth"].Value) ? (short)0 : (short)RS.Fields["Teeth"].Value;

            GEOM.P_DIN = Convert.IsDBNull(RS.Fields["ISONORM"].Value) ? (string)"" : Convert.ToString(RS.Fields["ISONORM"].Value);

            GEOM.P_KEYWORD = Convert.IsDBNull(RS.Fields["KEYWORD"].Value) ? (string)"0" : Convert.ToString(RS.Fields["KEYWORD"].Value);

            GEOM.P_STANDARD = Convert.IsDBNull(RS.Fields["standard"].Value) ? false : Convert.ToBoolean(RS.Fields["standard"].Value);
            GEOM.P_CLUTCH = Convert.IsDBNull(RS.Fields["clutch"].Value) ? false : Convert.ToBoolean(RS.Fields["clutch"].Value);
        }


        /// <summary>
        /// Copies a neighbour's cut type onto vertical entities at the end of the contour. The
        /// first loop walks back from the last entity and stops at the first entity marked cut
        /// (isCut 1) or shank (isCut 2). Only a shank records its index. The window checked is
        /// ContCount - lastindex entities, or 2 when no shank was found, capped at ContCount.
        /// Example: ContCount 10 with a shank at 7 gives endindex 3, so entities 9, 8 and 7 are
        /// checked; with no shank, entities 9 and 8 are checked.
        /// </summary>
        private static void checkLastContours(int ContCount)
        {
            // Look for last shank entity
            int? lastindex = null;
            for (int i = ContCount - 1; i > 0; i--)
            {
                // don't touch this contour and below
                if (Geometrie.Contour[i].isCut == 1)
                    break;
                // remember index of last shank
                if (Geometrie.Contour[i].isCut == 2)
                {
                    lastindex = i;
                    break;
                }
            }

            // Only check clearence movements, don't change 
            // normal contour shank points.
            int endindex = lastindex.HasValue ? ContCount - lastindex.Value : 2;

            if (ContCount < endindex)
                endindex = ContCount;

            // Going downward means Contour[i+1] has already been handled when it is copied from,
            // while Contour[i-1] has not. An entity with isCut 0 ends the whole method.
            for (int i = ContCount - 1; i >= ContCount - endindex; i--)
            {
                if (Geometrie.Contour[i].isCut == 0)
                    return;

                // Only vertical entities, with the same x at both ends, change. The else belongs
                // to the inner if: an entity running toward smaller y copies from the entry before
                // it. Any other vertical one, including one going up, one of zero length or one at
                // index 0, copies from the entry after it, provided that index lies inside the
                // array.
                if (Geometrie.Contour[i].pa.x == Geometrie.Contour[i].pe.x)
                    if (Geometrie.Contour[i].pa.y > Geometrie.Contour[i].pe.y
                        && i > 0)
                        Geometrie.Contour[i].isCut = Geometrie.Contour[i - 1].isCut;
                    else if (i < Geometrie.Contour.GetUpperBound(0))
                        Geometrie.Contour[i].isCut = Geometrie.Contour[i + 1].isCut;
            }
        }
    }
}

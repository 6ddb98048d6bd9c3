/*
 * Writes a DXF drawing to the given StreamWriter as pairs of lines, a group code followed by its
 * value. PutHeader must come first: it writes the HEADER and TABLES sections, opens ENTITIES and
 * ends on the group code 0 that introduces the first entity. PutLine and PutArc each write their
 * entity name as the value of that pending 0 and end with another 0, so any number of them,
 * including none, can follow one another. PutFooter comes last, supplying ENDSEC as the pending
 * value and then writing OBJECTS and EOF. sform and Rad2Grad format coordinates and convert angles
 * for the entity writers.
 */
using System;
using System.IO;
using System.Globalization;
using Microsoft.VisualBasic;

namespace quanolor
{

    static class dxfout
    {

        /// <summary>
        ///DXFファイルを出力 -- ヘッダー部
        /// </summary>

        internal static void PutHeader( StreamWriter file)
        {

            // This opens the HEADER section. Group 0 starts a section, table or entity, group 2
            // gives its name, and group 9 names a header variable.
            file.WriteLine("  0");
            file.WriteLine("SECTION");
            file.WriteLine("  2");
            file.WriteLine("HEADER");
            file.WriteLine("  9");
            file.WriteLine("$ACADVER");
            file.WriteLine("  1");
            file.WriteLine("AC1009");
            file.WriteLine("  9");
            // The drawing extents are fixed from -500 to 500 on both X and Y, whatever entities
            // are written later.
            file.WriteLine("$EXTMIN");
            file.WriteLine(" 10");
            file.WriteLine("-500");
            file.WriteLine(" 20");
            file.WriteLine("-500");
            file.WriteLine("  9");
            file.WriteLine("$EXTMAX");
            file.WriteLine(" 10");
            file.WriteLine("500");
            file.WriteLine(" 20");
            file.WriteLine("500");
            file.WriteLine("  9");
            file.WriteLine("$MEASUREMENT");
            file.WriteLine(" 70");
            file.WriteLine("1");
            file.WriteLine("  0");
            file.WriteLine("ENDSEC");
            file.WriteLine("  0");
            file.WriteLine("SECTION");
            file.WriteLine("  2");
            file.WriteLine("TABLES");
            // This is the line type table. Its 70 value of 3 is the entry count and matches the
            // CONTINUOUS, DASHDOT and DASHED entries below.
            file.WriteLine("  0");
            file.WriteLine("TABLE");
            file.WriteLine("  2");
            file.WriteLine("LTYPE");
            file.WriteLine(" 70");
            file.WriteLine("3");
            file.WriteLine("  0");
            file.WriteLine("LTYPE");
            file.WriteLine("  2");
            file.WriteLine("CONTINUOUS");
            file.WriteLine("  3");
            file.WriteLine("");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine(" 40");
            file.WriteLine("0.000");
            // Group 72 with value 65 is the character code of A, the alignment. Group 73 is the
            // number of dash elements, which is 0 for this solid line.
            file.WriteLine(" 72");
            file.WriteLine("    65");
            file.WriteLine(" 73");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LTYPE");
            file.WriteLine("  2");
            file.WriteLine("DASHDOT");
            file.WriteLine("  3");
            file.WriteLine("");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            // Group 40 is the total pattern length, the sum of the absolute 49 values: 1.270 +
            // 0.635 + 0 + 0.635 = 2.540. In each 49 value, a positive number is a dash, a negative
            // one is a gap and 0 is a dot.
            file.WriteLine(" 40");
            file.WriteLine("2.540");
            file.WriteLine(" 72");
            file.WriteLine("    65");
            file.WriteLine(" 73");
            file.WriteLine("     4");
            file.WriteLine(" 49");
            file.WriteLine("1.270");
            file.WriteLine(" 49");
            file.WriteLine("-0.635");
            file.WriteLine(" 49");
            file.WriteLine("0.000");
            file.WriteLine(" 49");
            file.WriteLine("-0.635");
            file.WriteLine("  0");
            file.WriteLine("LTYPE");
            file.WriteLine("  2");
            file.WriteLine("DASHED");
            file.WriteLine("  3");
            file.WriteLine("");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine(" 40");
            // This pattern has two elements, a 1.270 dash and a 0.635 gap, which give the 1.905
            // total.
            file.WriteLine("1.905");
            file.WriteLine(" 72");
            file.WriteLine("    65");
            file.WriteLine(" 73");
            file.WriteLine("     2");
            file.WriteLine(" 49");
            file.WriteLine("1.270");
            file.WriteLine(" 49");
            file.WriteLine("-0.635");
            file.WriteLine("  0");
            file.WriteLine("ENDTAB");
            // This is the layer table, and its 70 value gives 13, the number of LAYER entries that
            // follow. Each layer has a name (2), a line type (6) taken from the three defined
            // above, and a colour number (62).
            file.WriteLine("  0");
            file.WriteLine("TABLE");
            file.WriteLine("  2");
            file.WriteLine("LAYER");
            file.WriteLine(" 70");
            file.WriteLine("13");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("4");
            file.WriteLine("  6");
            file.WriteLine("DASHDOT");
            // In DXF a negative colour number marks the layer as turned off. Here SK4, 1L, SHANK,
            // 3L, SK3, 2, 2L, SK2 and SK6 start off, while 4, CUT, NOCUT and 6 start on.
            file.WriteLine(" 62");
            file.WriteLine("     2");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("SK4");
            file.WriteLine("  6");
            file.WriteLine("DASHDOT");
            file.WriteLine(" 62");
            file.WriteLine("    -2");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("CUT");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("     7");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("1L");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("    -7");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("SHANK");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("    -8");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("NOCUT");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("     9");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("3L");
            file.WriteLine("  6");
            file.WriteLine("DASHED");
            file.WriteLine(" 62");
            file.WriteLine("    -9");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("SK3");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("    -9");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("2");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("    -5");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("2L");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("    -5");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("SK2");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("    -5");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("6");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("     7");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("LAYER");
            file.WriteLine("  2");
            file.WriteLine("SK6");
            file.WriteLine("  6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine(" 62");
            file.WriteLine("    -7");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  0");
            file.WriteLine("ENDTAB");
            file.WriteLine("  0");
            file.WriteLine("ENDSEC");
            // This opens the ENTITIES section. The final bare 0 is the group code whose value is
            // the entity name that PutLine or PutArc writes first, or the ENDSEC from PutFooter
            // when no entity is written.
            file.WriteLine("  0");
            file.WriteLine("SECTION");
            file.WriteLine("  2");
            file.WriteLine("ENTITIES");
            file.WriteLine("0");
        }


        /// <summary>
        ///ＤＸＦファイルを出力　－－　線分
        /// </summary>

        internal static void PutLine(StreamWriter file,float x1, float y1, float x2, float y2, int colour, string layer)
        {
            // The entity name comes first, relying on the 0 left pending by PutHeader or by the
            // previous entity. Group 5 is the handle, the 100 lines are subclass markers, and
            // group 8 carries the layer argument exactly as given.
            file.WriteLine("LINE");
            file.WriteLine("5");
            file.WriteLine("21 A");
            file.WriteLine("100");
            file.WriteLine("AcDbEntity");
            file.WriteLine("8");
            file.WriteLine( layer);
            file.WriteLine("100");
            file.WriteLine("AcDbLine");
            file.WriteLine("62");
            // Conversion.Str puts a leading space before non-negative numbers. Trim removes it and
            // the value is then wrapped in single spaces, so colour 7 is written as " 7 ".
            file.WriteLine(" " + Strings.Trim(Conversion.Str(colour)) + " ");
            file.WriteLine("6");
            // The entity's line type is always CONTINUOUS, whatever line type its layer declares.
            file.WriteLine("CONTINUOUS");
            // The start point goes in 10/20/30 and the end point in 11/21/31. Z is always written
            // as zero, so every line lies in the XY plane.
            file.WriteLine("10");
            string line = sform(x1);
            file.WriteLine(line);
            file.WriteLine("20");
            line = sform(y1);
            file.WriteLine(line);
            file.WriteLine("30");
            file.WriteLine("0.00000000");
            file.WriteLine("11");
            line = sform(x2);
            file.WriteLine(line);
            file.WriteLine("21");
            line = sform(y2);
            file.WriteLine(line);
            file.WriteLine("31");
            file.WriteLine("0.00000000");
            // The trailing 0 leaves the group code for the next entity name, or for the ENDSEC
            // written by PutFooter.
            file.WriteLine("0");
        }


        /// <summary>
        ///DXFファイルを出力　－－　円弧
        /// </summary>


        internal static void PutArc(StreamWriter file,float x1, float y1, float r, float sa, float se, int colour, string layer)
        {
            // The layout matches PutLine up to the centre point. Here x1 and y1 are the arc's
            // centre, written in 10 and 20 with Z set to zero.
            file.WriteLine("ARC");
            file.WriteLine("5");
            file.WriteLine("21 B");
            file.WriteLine("100");
            file.WriteLine("AcDbEntity");
            file.WriteLine("8");
            file.WriteLine( layer);
            file.WriteLine("100");
            file.WriteLine("AcDbCircle");
            file.WriteLine("62");
            file.WriteLine(" " + Strings.Trim(Conversion.Str(colour)) + " ");
            file.WriteLine("6");
            file.WriteLine("CONTINUOUS");
            file.WriteLine("10");
            file.WriteLine(sform(x1));
            file.WriteLine("20");
            file.WriteLine(sform(y1));
            file.WriteLine("30");
            file.WriteLine("0.00000000");
            // The radius goes in 40, then the extrusion direction (0, 0, 1) in 210/220/230, which
            // keeps the arc in the XY plane.
            file.WriteLine("40");
            file.WriteLine(sform(r));
            file.WriteLine("210");
            file.WriteLine("0.00000000");
            file.WriteLine("220");
            file.WriteLine("0.00000000");
            file.WriteLine("230");
            file.WriteLine("1.00000000");
            file.WriteLine("100");
            file.WriteLine("AcDbArc");
            // Start and end angles arrive in radians and are written in degrees. DXF draws the arc
            // counterclockwise from 50 to 51, so sa = 0 and se = π/2 give a quarter arc from the
            // +X axis to the +Y axis.
            file.WriteLine("50");
            file.WriteLine(sform(Rad2Grad(sa)));
            file.WriteLine("51");
            file.WriteLine(sform(Rad2Grad(se)));
            file.WriteLine("0");
        }


        /// <summary>
        ///DXFファイルを出力 -- フッター部
        /// </summary>


        internal static void PutFooter(StreamWriter file)
        {
            // ENDSEC is the value for the 0 left pending by the last entity, or by PutHeader, and
            // it closes ENTITIES.
            file.WriteLine("ENDSEC");
            file.WriteLine("  0");
            file.WriteLine("SECTION");
            file.WriteLine("  2");
            file.WriteLine("OBJECTS");
            file.WriteLine("  0");
            // This is the root dictionary, with handle c. Its 350 entries point by handle to
            // dictionary d, under ACAD_GROUP, and to dictionary 1B.
            file.WriteLine("DICTIONARY");
            file.WriteLine("  5");
            file.WriteLine("c");
            file.WriteLine("100");
            file.WriteLine("AcDbDictionary");
            file.WriteLine("  3");
            file.WriteLine("ACAD_GROUP");
            file.WriteLine("350");
            file.WriteLine("d");
            file.WriteLine("  3");
            file.WriteLine("A-CAD_MLINESTYLE");
            file.WriteLine("350");
            file.WriteLine("1B");
            file.WriteLine("  0");
            file.WriteLine("DICTIONARY");
            file.WriteLine("  5");
            file.WriteLine("d");
            // The 102 braces enclose a reactor list whose 330 entry names owner c, so d and 1B
            // each point back at the root dictionary.
            file.WriteLine("102");
            file.WriteLine("{ACAD_REACTORS");
            file.WriteLine("330");
            file.WriteLine("c");
            file.WriteLine("102");
            file.WriteLine("}");
            file.WriteLine("100");
            file.WriteLine("AcDbDictionary");
            file.WriteLine("  0");
            file.WriteLine("DICTIONARY");
            file.WriteLine("  5");
            file.WriteLine("1B");
            file.WriteLine("102");
            file.WriteLine("{ACAD_REACTORS");
            file.WriteLine("330");
            file.WriteLine("c");
            file.WriteLine("102");
            file.WriteLine("}");
            file.WriteLine("100");
            file.WriteLine("AcDbDictionary");
            // Dictionary 1B holds one entry, STANDARD, which points to the MLINESTYLE object 1c.
            // The reactor of 1c in turn points back to 1B.
            file.WriteLine("  3");
            file.WriteLine("STANDARD");
            file.WriteLine("350");
            file.WriteLine("1c");
            file.WriteLine("  0");
            file.WriteLine("MLINESTYLE");
            file.WriteLine("  5");
            file.WriteLine("1c");
            file.WriteLine("102");
            file.WriteLine("{ACAD_REACTORS");
            file.WriteLine("330");
            file.WriteLine("1B");
            file.WriteLine("102");
            file.WriteLine("}");
            file.WriteLine("100");
            file.WriteLine("AcDbMlineStyle");
            file.WriteLine("  2");
            file.WriteLine("STANDARD");
            file.WriteLine(" 70");
            file.WriteLine("     0");
            file.WriteLine("  3");
            file.WriteLine(" ");
            file.WriteLine(" 62");
            file.WriteLine("   256");
            // Groups 51 and 52 set the start and end angles, both 90 degrees.
            file.WriteLine(" 51");
            file.WriteLine("90.00000000");
            file.WriteLine(" 52");
            file.WriteLine("90.00000000");
            // Group 71 gives two elements, with offsets +0.5 and -0.5 in 49. Colour 256 and line
            // type BYLAYER take both values from the layer.
            file.WriteLine(" 71");
            file.WriteLine("     2");
            file.WriteLine(" 49");
            file.WriteLine("0.50000000");
            file.WriteLine(" 62");
            file.WriteLine("   256");
            file.WriteLine("  6");
            file.WriteLine("BYLAYER");
            file.WriteLine(" 49");
            file.WriteLine("-0.50000000");
            file.WriteLine(" 62");
            file.WriteLine("   256");
            file.WriteLine("  6");
            file.WriteLine("BYLAYER");
            file.WriteLine("  0");
            file.WriteLine("ENDSEC");
            // EOF marks the end of the DXF data.
            file.WriteLine("  0");
            file.WriteLine("EOF");
        }


        /// <summary>
        ///ＤＸＦファイル用書式変換
        /// </summary>


        private static string sform(float z)
        {
            // Formatting uses the invariant culture, so the separator is always a period, with six
            // decimals. Values below one get no leading zero: 0.5 gives ".500000" and -0.5 gives
            // "-.500000".
            string strResult = string.Empty;
            try
            {
                strResult = z.ToString("###.000000",CultureInfo.InvariantCulture);
            }
            catch 
            {
            }
            // The separator sits seven characters from the end, so splitting and rejoining gives
            // back the same text: "12.500000" becomes "12" + "." + "500000".
            return Strings.Left(strResult, strResult.Length - 7) + "." + Strings.Right(strResult, 6);
        }

        /// <summary>
        /// ラジアンを度に変換
        /// </summary>
        
        private static float Rad2Grad(float a)
        {
            // The value is computed in double and narrowed to float: a = π gives 180, and a = π/2
            // gives about 90.
            return (float)(180 * a / Math.PI);
        }

    }

}

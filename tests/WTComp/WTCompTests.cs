/*
 * Each test gets a fresh instance, so the constructor rebuilds the whole folder per test and
 * Dispose deletes it again. The constructor draws one red 32x32 image, keeps its PNG bytes in a
 * field and writes those same bytes into both BLOB columns, so every test can check a round trip
 * against that field or against the colour red. The tests then reach the drawing component only
 * through its callers: an entity's DXF export, the shared icon list, the static converter and a
 * control bound by BindControls. The collection attribute keeps this class from running alongside
 * the other classes that set the same registry value.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;
using AxWTComp = Datos.WTNT.Util.Controls.AxWTComp;

namespace Datos.Tests.WTComp
{
	/// <summary>
	/// The drawing component's jobs through the project's own callers, on a LanriNor folder of its own (registry
	/// WTAppPath): LanriNor.mde from db/LanriNor.sql with owner 1, part picture 65537 and NC object type 1 whose
	/// BLOBs hold a red 32x32 PNG, and the view configuration db/WTComp.xml.
	/// </summary>
	[Collection("WTAppPath")]
	public class WTCompTests : IDisposable
	{
		/// <summary>
		/// The "N" format gives the GUID as 32 hex digits with no hyphens, so each instance gets a
		/// folder name of its own under the temp path.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "wtcomp-" + Guid.NewGuid().ToString("N"));
		private readonly WTDataProvider wtdp;
		/// <summary>
		/// The PNG bytes that the constructor stores. Tests compare the bound control's value with
		/// them byte for byte, so they must not be changed after the inserts.
		/// </summary>
		private readonly byte[] drawing;

		/// <summary>
		/// CallerFilePath is filled in at compile time with this source file's path, so the root is
		/// two folders above tests/WTComp, where db/ lives; the source tree must be present when
		/// the tests run.
		/// </summary>
		private static string Root([CallerFilePath] string here = "") => Path.Combine(Path.GetDirectoryName(here), "..", "..");

		public WTCompTests()
		{
			Directory.CreateDirectory(dir);
			using (var bmp = new Bitmap(32, 32))
			using (var ms = new MemoryStream())
			{
				// Clear paints every pixel red, so a pixel sampled anywhere, even after scaling,
				// is expected to stay red.
				using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Red);
				bmp.Save(ms, ImageFormat.Png);
				drawing = ms.ToArray();
			}
			string db = Path.Combine(dir, "LanriNor.mde");
			using (var c = new SqliteConnection("Data Source=" + db))
			{
				c.Open();
				// The schema script runs in a single command before the inserts, because the
				// Owner, PartPics and NCObjectTypes tables must exist first.
				new SqliteCommand(File.ReadAllText(Path.Combine(Root(), "db", "LanriNor.sql")), c).ExecuteNonQuery();
				var cmd = new SqliteCommand("INSERT INTO Owner (Nr, OName) VALUES (1, 'Own'); " +
					"INSERT INTO PartPics (ID, Nr, OwnerNr, Name1, PicDraft1, Ref1X, Ref1Z, RefLength1, RefLength2, Size1X, Size1Z) VALUES (65537, 1, 1, 'P100', @pic, 1, 2, 5, 6, 10, 20); " +
					"INSERT INTO NCObjectTypes (Nr, Caption, FileIcon) VALUES (1, 'NC program', @pic);", c);
				// The one @pic parameter fills both PicDraft1 and FileIcon, so both BLOBs hold
				// identical bytes.
				cmd.Parameters.AddWithValue("@pic", drawing);
				cmd.ExecuteNonQuery();
			}
			File.WriteAllText(Path.Combine(dir, "system.mdw"), "");
			File.Copy(Path.Combine(Root(), "db", "WTComp.xml"), Path.Combine(dir, "WTComp.xml"));
			// This points the application path at the temp folder, where the copied WTComp.xml and
			// the database lie.
			Registry.SetValue(WTConst.LanriNor_RegistryRoot, WTConst.LanriNorApp_RegistryKey, dir + "/");
			wtdp = WTDataProvider.GetInstance(db, Path.Combine(dir, "system.mdw"), "Admin", string.Empty, true);
		}

		/// <summary>
		/// The recursive delete also removes the files the tests write there, such as P100.dxf and
		/// NCOT1.png.
		/// </summary>
		public void Dispose() => Directory.Delete(dir, true);

		[Fact]
		public void PartPicDrawingIsExportedAsDXFWithThePicDraft1View()
		{
			var pic = new PartPic(wtdp, 65537);
			pic.FillData();
			// 5 and 6 are the RefLength values of the inserted row, which shows that FillData read
			// row 65537.
			Assert.Equal(new[] { 5f, 6f }, new[] { pic.RefLength1, pic.RefLength2 });
			string dxf = Path.Combine(dir, "P100.dxf");
			pic.ExportDXF(dxf);
			string text = File.ReadAllText(dxf);
			// In DXF, code 999 introduces a comment, so the file must open with a comment holding
			// the view name, then code 0 with SECTION; the CRLF line ends are expected on every
			// platform.
			Assert.StartsWith("999\r\nPicDraft1\r\n0\r\nSECTION", text);
			Assert.EndsWith("0\r\nEOF\r\n", text);
		}

		[Fact]
		public void NCObjectTypeIconIsA16x16PngOfItsBlob()
		{
			// The icons are loaded into a static shared list keyed "NCOT" plus the type number, so
			// type 1 becomes "NCOT1".
			NCObjectTypeBase.LoadOTIcons(wtdp);
			var icon = (Bitmap)NCObjectTypeBase.NCOTIcons.Images["NCOT1"];
			// The 32x32 BLOB is scaled to 16x16.
			Assert.Equal(new Size(16, 16), icon.Size);
			string png = Path.Combine(dir, "NCOT1.png");
			icon.Save(png, ImageFormat.Png);
			// The icon is saved and read back, and its centre pixel (8,8) must still be red after
			// scaling and encoding.
			using (var read = new Bitmap(png))
				Assert.Equal(Color.Red.ToArgb(), read.GetPixel(8, 8).ToArgb());
		}

		[Fact]
		public void StoredBlobIsConvertedToJpgAndPng()
		{
			DataTable dt = wtdp.OpenDataTable("SELECT ID, PicDraft1 FROM PartPics");
			byte[] blob = WTDataProvider.GetFieldValueAsByteArray(dt.Rows[0], "PicDraft1");
			// Image.FromStream detects the format from the bytes themselves, so checking RawFormat
			// proves which encoder the converter used.
			using (var jpg = Image.FromStream(new MemoryStream(Datos.WTNT.Util.WTComp.WTCompConvert(blob, WTCompOutputFormat.Jpg))))
			{
				Assert.Equal(ImageFormat.Jpeg.Guid, jpg.RawFormat.Guid);
				Assert.Equal(new Size(32, 32), jpg.Size);    // 0 x 0 asked: the drawing's own size
			}
			using (var png = Image.FromStream(new MemoryStream(Datos.WTNT.Util.WTComp.WTCompConvert(blob, WTCompOutputFormat.Png))))
			{
				Assert.Equal(ImageFormat.Png.Guid, png.RawFormat.Guid);
				// For PNG the output size is not the drawing's 32x32; the test pins it at 91x69.
				Assert.Equal(new Size(91, 69), png.Size);
			}
		}

		[Fact]
		public void AxWTCompShowsTheBlobFieldItIsBoundTo()
		{
			var bs = new BindingSource { DataSource = wtdp.OpenDataTable("SELECT ID, PicDraft1 FROM PartPics") };
			using (var form = new Form { ClientSize = new Size(200, 200) })
			{
				// Only Name and Location are set, so the field PicDraft1 can reach the binding
				// only through the name after its "axc_" prefix.
				var ax = new AxWTComp { Name = "axc_PicDraft1", Location = new Point(20, 20) };
				form.Controls.Add(ax);
				WTForms.BindControls(bs, new Control[] { ax });
				form.Show();
				// DoEvents lets the shown form handle its pending binding and paint messages
				// before the value and the screen are read.
				Application.DoEvents();
				Assert.Equal(drawing, (byte[])ax.Value);
				using (var shown = new Bitmap(1, 1))
				using (var g = Graphics.FromImage(shown))
				{
					// CopyFromScreen needs a real display; it copies one pixel from the control's
					// centre, given in screen coordinates.
					g.CopyFromScreen(ax.PointToScreen(new Point(ax.Width / 2, ax.Height / 2)), Point.Empty, shown.Size);
					Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(0, 0).ToArgb());    // the drawing as the screen shows it
				}
			}
		}
	}
}

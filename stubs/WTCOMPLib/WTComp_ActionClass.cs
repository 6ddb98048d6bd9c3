// Stand-in for the WTCOMPLib coclass WTComp_ActionClass: one action of the drawing component. The component is a
// renderer and is not rebuilt: an action here answers what the code asks of it on the BLOB a WTCompClass keeps:
// an image of the asked size (the BLOB itself when it is a picture, else a blank drawing area), a DXF file written
// for an export and the configuration settings (the actions of the WTComp methods the code calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace WTCOMPLib
{
    public class WTComp_ActionClass : WTComp_Action
    {
        // The component's action numbers (tagWTCompActionType).
        const int DXFExport = 2, GeneralConfig = 7, ImageExport = 9, License = 11, ImageStreamExport = 13, Config = 16;

        private int actionType;
        private readonly Dictionary<string, object> settings = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> results = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The view of the XML configuration (WTComp.xml: &lt;function&gt;&lt;view name="..."/&gt;...) run into this action.</summary>
        private string view;

        public void type(Enum actionType) { this.actionType = Convert.ToInt32(actionType); }

        public void set(string name, object value) { settings[name] = value; }

        public object get(string name) { return results[name]; }

        public void run(object target)
        {
            var other = target as WTComp_ActionClass;
            if (other != null)
            {
                // A configuration action run into this one: its XML file is loaded and its view is taken over.
                if (other.actionType != Config) throw new NotSupportedException("Only a configuration action can be run into an action.");
                var config = XDocument.Load(other.Setting("Filename"));
                view = other.Setting("view");
                if (view != null && !config.Descendants("view").Any(v => (string)v.Attribute("name") == view))
                    throw new ArgumentException("View not found in the WTComp configuration: " + view);
                return;
            }
            var comp = target as WTCompClass;
            switch (actionType)
            {
                case License:
                    return;   // the component's own licence: kept, not checked
                case GeneralConfig:
                    foreach (var s in settings) Comp(comp).Config[s.Key] = s.Value;
                    return;
                case ImageExport:
                    using (var bmp = Render(Comp(comp).value, Int("Width"), Int("Height")))
                        bmp.Save(Setting("Filename"), ImageFormat.Png);
                    return;
                case ImageStreamExport:
                    using (var bmp = Render(Comp(comp).value, Int("Width"), Int("Height")))
                        results["BlobArray"] = Jpeg(bmp, Int("Quality"));
                    return;
                case DXFExport:
                    File.WriteAllText(Setting("Filename"), Dxf(Comp(comp).value as byte[]));
                    return;
                default:
                    throw new NotSupportedException("WTComp action " + actionType + " is not answered by the stand-in.");
            }
        }

        private static WTCompClass Comp(WTCompClass comp)
        {
            if (comp == null) throw new ArgumentException("The action must run on a WTComp object.");
            return comp;
        }

        private string Setting(string name) { return settings.TryGetValue(name, out object v) ? Convert.ToString(v) : null; }

        private int Int(string name) { return settings.ContainsKey(name) ? Convert.ToInt32(settings[name]) : 0; }

        /// <summary>
        /// The BLOB drawn at the asked size (0 = its own size): a BLOB that is a picture (PNG, JPEG, BMP, GIF) is drawn
        /// scaled; any other drawing gives a blank white area with a frame.
        /// </summary>
        internal static Bitmap Render(object blob, int width, int height)
        {
            Image picture = null;
            var bytes = blob as byte[];
            if (bytes != null && bytes.Length > 0)
                try { picture = Image.FromStream(new MemoryStream(bytes)); } catch (ArgumentException) { }
            if (width <= 0) width = picture != null ? picture.Width : 100;
            if (height <= 0) height = picture != null ? picture.Height : 100;
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                if (picture != null) g.DrawImage(picture, 0, 0, width, height);
                else g.DrawRectangle(Pens.Black, 0, 0, width - 1, height - 1);
            }
            if (picture != null) picture.Dispose();
            return bmp;
        }

        private static byte[] Jpeg(Bitmap bmp, int quality)
        {
            var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, codec, parameters);
                return ms.ToArray();
            }
        }

        /// <summary>A BLOB that is DXF text is written as it is; any other drawing gives an empty DXF of the view.</summary>
        private string Dxf(byte[] blob)
        {
            if (blob != null)
            {
                string text = Encoding.ASCII.GetString(blob);
                if (text.TrimStart().StartsWith("0") && text.Contains("SECTION")) return text;
            }
            return "999\r\n" + (view ?? "") + "\r\n0\r\nSECTION\r\n2\r\nENTITIES\r\n0\r\nENDSEC\r\n0\r\nEOF\r\n";
        }
    }
}

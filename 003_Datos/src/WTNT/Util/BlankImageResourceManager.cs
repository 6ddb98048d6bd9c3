using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Resources of the image classes (img16x16, img24x24, img32x32, img) whose .resx images are not in the tree:
    /// every image is a blank placeholder of the class's size (an icon for the names given as icons).
    /// </summary>
    internal class BlankImageResourceManager : ResourceManager
    {
        private readonly int size;
        private readonly string[] iconNames;

        public BlankImageResourceManager(int size, params string[] iconNames)
        {
            this.size = size;
            this.iconNames = iconNames;
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            var bitmap = new Bitmap(size, size);
            return iconNames.Contains(name) ? (object)Icon.FromHandle(bitmap.GetHicon()) : bitmap;
        }
    }
}

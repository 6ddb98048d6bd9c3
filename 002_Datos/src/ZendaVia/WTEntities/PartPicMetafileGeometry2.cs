using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Maps the picture's second reference point and size onto drawing geometry. The Z values feed
	/// the horizontal axis and the X values feed the vertical axis.
	/// </summary>
	[ComVisible(false)]
	public class PartPicMetafileGeometry2 : PartPicMetafileGeometry
	{
		#region Constructors

		public PartPicMetafileGeometry2(PartPic parentPartPic)
			: base(parentPartPic)
		{
		}

		#endregion

		#region PartPicMetafileGeometry DataBound Fields

		/// <summary>
		/// Provides the X axis coordinate of geometry's left bound
		/// </summary>
		public override float OriginX { get { return ParentPartPic.Ref2Z; } set { ParentPartPic.Ref2Z = value; } }

		/// <summary>
		/// Provides the Y axis coordinate of geometry's top bound
		/// </summary>
		public override float OriginY { get { return ParentPartPic.Ref2X; } set { ParentPartPic.Ref2X = value; } }

		/// <summary>
		/// Provides the width of the geometry
		/// </summary>
		public override float Width { get { return ParentPartPic.Size2Z; } set { ParentPartPic.Size2Z = value; } }

		/// <summary>
		/// Provides the height of the geometry
		/// </summary>
		public override float Height { get { return ParentPartPic.Size2X; } set { ParentPartPic.Size2X = value; } }

		#endregion
	}
}

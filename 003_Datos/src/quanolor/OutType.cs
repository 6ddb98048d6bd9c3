namespace quanolor
{
	/// <summary>
	/// Kind of file CreateShape writes: a .geo entity list or a DXF drawing (the default).
	/// </summary>
	internal enum OutType
	{
		dxf,
		geo
	}
}

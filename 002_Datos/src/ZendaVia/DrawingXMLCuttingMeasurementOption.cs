/*
 * Holds a true/false drawing option whose boolean CuttingMeasurement is kept in step with the
 * string Value of the base option.
 */
using System;
using System.Xml.XPath;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia
{
  [ComVisible(false)]
	public class DrawingXMLCuttingMeasurementOption : DrawingXMLConfigOption
	{
    private bool _CuttingMeasurement;
    public bool CuttingMeasurement
    {
      get { return _CuttingMeasurement; }
      set
      {
		    _CuttingMeasurement = value;
		    Value = _CuttingMeasurement ? "true" : "false";
      }
    }
    
    public DrawingXMLCuttingMeasurementOption()
    {
    }
    
    public DrawingXMLCuttingMeasurementOption(XPathNavigator node) : base(node)
		{
		}

    public override void FillFromXMLNode(XPathNavigator node)
		{
      // The base reads the raw text into Value; text Convert.ToBoolean cannot parse falls back to
      // false, which also rewrites Value as "false".
      base.FillFromXMLNode(node);
      try
      {
        CuttingMeasurement = Convert.ToBoolean(Value);
      }
      catch (FormatException)
      {
        CuttingMeasurement = false;
      }
		}
  }
}

/*
 * Maps a named drawing layer to a target layer in the drawing XML configuration: FillFromXMLNode
 * reads the element name, its name attribute and its target_layer attribute, and XmlNodeString
 * writes those three back as one self-closing element.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia
{
  [ComVisible(false)]
	public class DrawingXMLConfigLayerOption : DrawingXMLConfigOption
	{
		public static List<string> PossibleValues =
			new List<string>(new string[]{"CONTOUR",
													"MEASURE",
													"HIDDEN",
													"CENTER",
													"TEXT",
													"CUT",
													"NOCUT",
													"CONTOURSHANK",
													"MEASURESHANK",
													"HIDDENSHANK",
													"CENTERSHANK",
													"TEXTSHANK",
													"CONTOUR2",
													"HIDDEN2",
													"MEASURE2",
													"TOOL",
													"MEASURETOOL"}
								);
		public DrawingXMLConfigLayerOption()
		{
			OptionType = "layer";
		}
		
		public DrawingXMLConfigLayerOption(XPathNavigator node) : base(node)
		{
		}
		
		/// <summary>
		/// The element name replaces the "layer" type set by the parameterless constructor, so a
		/// parsed option keeps the tag it was read from.
		/// </summary>
		public override void FillFromXMLNode(XPathNavigator node)
		{
      OptionType = node.Name;
      Name = node.GetAttribute("name", node.NamespaceURI);
      Value = node.GetAttribute("target_layer", node.NamespaceURI);
		}
		
		public override string XmlNodeString
		{
			get
			{
				return string.Format("<{0} name=\"{1}\" target_layer=\"{2}\"/>", OptionType, Name, Value);
			}
		}
    
	}
}

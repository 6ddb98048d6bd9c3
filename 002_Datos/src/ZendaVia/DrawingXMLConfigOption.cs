/*
 * Models options from a drawing configuration XML. A plain option is one element whose first
 * attribute gives its name and value, while the optimize variant makes one option from each
 * attribute of an element. GetOptionsFromXMLNode wraps the result in a DrawingXMLConfigOptions
 * collection, and XmlNodeString writes an option back as XML text. The plain option writes a whole
 * element, and the optimize option writes only an attribute fragment. A separate exception type
 * reports configuration errors.
 */
using System;
using System.Xml.XPath;

using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class DrawingXMLConfigOption
	{
		public string OptionType { get; set; }
		public string Name { get; set; }
		public string Value { get; set; }

		public DrawingXMLConfigOption() {}

		public DrawingXMLConfigOption(XPathNavigator node) { FillFromXMLNode(node); }

		public virtual void FillFromXMLNode(XPathNavigator node) {
			OptionType = node.Name;
			// Leaves the caller's navigator on the first attribute. If the element has no
			// attributes, the move fails and Name and Value come from the element itself.
			node.MoveToFirstAttribute();
			Name = node.Name;
			Value = node.Value;
		}

		public virtual DrawingXMLConfigOptions GetOptionsFromXMLNode(XPathNavigator node) {
			DrawingXMLConfigOption opt = new DrawingXMLConfigOption(node);
			DrawingXMLConfigOptions opts = new DrawingXMLConfigOptions("");
			opts.Add(opt);
			return opts;
		}

		/// <summary>
		/// For example, type opt, name key and value v give &lt;opt key="v"/&gt;.
		/// </summary>
		public virtual String XmlNodeString { get { return string.Format("<{0} {1}=\"{2}\"/>", OptionType, Name, Value); } }

		public override string ToString() {
			return string.Format("{3}( {0}: {1}={2} )", OptionType, Name, Value, GetType().Name);
		}
	}

	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class DrawingXMLConfigOptimizeOption : DrawingXMLConfigOption
	{
		public DrawingXMLConfigOptimizeOption() { }

		public DrawingXMLConfigOptimizeOption(XPathNavigator node) : base(node) {}

		/// <summary>
		/// Writes an attribute fragment with a leading space, for example ` dpi="300"`.
		/// </summary>
		public override String XmlNodeString { get { return string.Format(" {0}=\"{1}\"", Name, Value); } }

		/// <summary>
		/// Expects the navigator to be on an attribute, so that attribute's name and value become
		/// the option.
		/// </summary>
		public override void FillFromXMLNode(XPathNavigator node) {
			OptionType = "optimize";
			Name = node.Name;
			Value = node.Value;
		}

		public override DrawingXMLConfigOptions GetOptionsFromXMLNode(XPathNavigator node) {
			DrawingXMLConfigOptions opts = new DrawingXMLConfigOptions("");
			// Each attribute yields one option, an element without attributes gives an empty
			// collection, and the navigator ends on the last attribute.
			if (node.MoveToFirstAttribute()) {
				do {
					DrawingXMLConfigOptimizeOption opt = new DrawingXMLConfigOptimizeOption(node);
					opts.Add(opt);
				} while (node.MoveToNextAttribute());
			}
			return opts;
		}
	}
	
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class DrawingXMLConfigException : WTException
	{
		public DrawingXMLConfigException() : base("A DrawingXMLConfig error has occured") { }
		public DrawingXMLConfigException(string message) : base(message) { }
		public DrawingXMLConfigException(string message, Exception innerException) : base(message, innerException) { }
	}
}

/*
 * Holds a list of drawing configuration options and renders them as XML. ToXmlString makes three
 * passes in a fixed order: plain options, then optimize options inside one optimize element, then
 * layer options inside one layermapping element. A wrapper is written only when at least one
 * option of its kind is present.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.Text;

namespace Datos.ZendaVia
{
  [ComVisible(false)]
	public class DrawingXMLConfigOptions : List<DrawingXMLConfigOption>
	{
		protected string FieldName { get; set; }
		public bool IsInitiallyEmpty { get; set; }
		public DrawingXMLConfigOptions(string fieldName)
		{
			this.FieldName = fieldName;
		}
		
		private static string SearchedName;
		public DrawingXMLConfigOption GetOptionByName(string name)
		{
		  // The name reaches the predicate through SearchedName, a static field shared by all
		  // instances; Find returns null when no option has that name.
		  SearchedName = name;
			return this.Find(delegate(DrawingXMLConfigOption option)
								{ return option.Name == SearchedName; }
								);
		}
		
		public override string ToString()
		{
			if (this.Count == 0)
			{
				return "DrawingXMLConfigOptions is empty";
			}
			string returnString = "\n";
			foreach (DrawingXMLConfigOption option in this)
			{
				returnString += String.Format("\t{0}: {1}={2}\n", option.OptionType, option.Name, option.Value);
			}
			return returnString;
		}
		
		public virtual string ToXmlString()
		{
			StringBuilder returnString = new StringBuilder();
			//Options:
			foreach(DrawingXMLConfigOption Option in this)
			{
				// IsSubclassOf is false for DrawingXMLConfigOption itself, so this pass writes
				// only options of exactly the base type; subclasses other than the optimize and
				// layer kinds are written by none of the passes.
				if (Option.GetType().IsSubclassOf(typeof(DrawingXMLConfigOption)))
					{
						continue;
					}
				returnString.Append(Option.XmlNodeString);
			}
			
			//Optimize Options:
			bool OptimizeOptionsStarted = false;
			foreach (DrawingXMLConfigOption Option in this)
			{
				DrawingXMLConfigOptimizeOption OptimizeOption = Option as DrawingXMLConfigOptimizeOption;
				if (OptimizeOption != null)
				{
					if (!OptimizeOptionsStarted)
					{
						// The opening tag is left open; each optimize option's XmlNodeString
						// follows, and " />" below closes the element.
						returnString.AppendLine("<optimize");
						OptimizeOptionsStarted = true;
					}
					
					returnString.Append(OptimizeOption.XmlNodeString);
				}
			}
			if (OptimizeOptionsStarted)
			{
				returnString.Append(" />");
			}
			
			//Layer Options:
			bool LayerOptionsStarted = false;
			foreach (DrawingXMLConfigOption Option in this)
			{
				DrawingXMLConfigLayerOption LayerOption = Option as DrawingXMLConfigLayerOption;
				if (LayerOption != null)
				{
					if (!LayerOptionsStarted)
					{
						returnString.Append("<layermapping><!--     ISG-Layer    -->");
						LayerOptionsStarted = true;
					}
					
					returnString.Append(LayerOption.XmlNodeString);
				}
			}
			if (LayerOptionsStarted)
			{
				returnString.Append("</layermapping>");
			}
			
			return returnString.ToString();
		}
    
	}
}

/*
 * Loads an XML configuration file from the folder given at construction into a read-only XPath
 * document, reads one global cutting-measurement option from it, and then builds option lists for
 * a function name and field name from a matching view element. Load has to succeed before
 * GetOptions, which navigates the cached document. GetOptions also stores the function and field
 * names, and the XPath properties build their queries from those names, so Save writes into the
 * view chosen by the most recent GetOptions call. Save re-reads WTComp.xml from disk as an
 * editable XmlDocument, updates the measurement attribute and that view's contents, and writes the
 * whole file back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DrawingXMLConfig
    {
        /// <summary>
        /// File name and general XPaths for DrawingXMLConfig
        /// </summary>
        #region properties

        private string WTPath { get; set; }

        /// <summary>
        /// Save always reads and rewrites this file under WTPath, whatever file name was passed to
        /// Load.
        /// </summary>
        public const string ConfigFileName = "WTComp.xml";
        public const string DefaultConfigFileName = "WTComp_def.xml";

        public const string OptionsViewXPathTemplate = "//{0}/view[@name='{1}']";
        /// <summary>
        /// Selects the element children of that same view; GetOptions turns each child into one or
        /// more options.
        /// </summary>
        public const string OptionsNodesXPathTemplate = "//{0}/view[@name='{1}']/*";
        /// <summary>
        /// Matches option elements under assembling that carry a clength_measurement attribute;
        /// Load and Save each use only the first match.
        /// </summary>
        public const string CuttingMeasurementXPath = "//assembling/option[@clength_measurement]";

        // Nom de fonction (paramètre de la méthode Execute du SHAreaInterface.dll) - 'import' ou 'export'
        public string CurrentFunctionName { get; set; }
        // Nom de champ (db-Feld) - 'unTableauDeDouble'
        public string CurrentFieldName { get; set; }
        // 'import' = true, 'export' = false, toute autre valeur = null
        public bool? IsImportSelected
        {
            get
            {
                // Only these two exact lowercase strings map to a value; null or any other name
                // falls through to null.
                switch (CurrentFunctionName)
                {
                    case "import":
                        return true;
                    case "export":
                        return false;
                }
                return null;
            }
        }
        // Options pour les mesures de coupe
        private DrawingXMLCuttingMeasurementOption CuttingMeasurementOption { get; set; }
        /// <summary>
        /// Reads and writes through the option object, which Load creates only when it finds a node
        /// matching CuttingMeasurementXPath.
        /// </summary>
        public bool CuttingMeasurement
        {
            get { return CuttingMeasurementOption.CuttingMeasurement; }
            set { CuttingMeasurementOption.CuttingMeasurement = value; }
        }

        /// <summary>
        /// Set by Load and set to null when Load fails; GetOptions navigates it.
        /// </summary>
        private XPathDocument document;

        private string OptionsNodesXPathString
        {
            get
            {
                // Null until a function name is set, for example by GetOptions.
                return CurrentFunctionName == null
                            ? null
                            : string.Format(OptionsNodesXPathTemplate,
                                            CurrentFunctionName,
                                            CurrentFieldName);
            }
        }

        private string OptionsViewXPathString
        {
            get
            {
                return CurrentFunctionName == null
                            ? null
                            : string.Format(OptionsViewXPathTemplate,
                                            CurrentFunctionName,
                                            CurrentFieldName);
            }
        }
        #endregion

        /// <summary>
        /// WTPath is the folder that Load and Save combine with file names; both names start null,
        /// so IsImportSelected and the XPath strings are null until GetOptions runs.
        /// </summary>
        public DrawingXMLConfig(string wtPath)
        {
            WTPath = wtPath;
            CurrentFunctionName = null;
            CurrentFieldName = null;
        }

        /// <summary>
        /// Load Document of XML Configuration and set Global Options
        /// </summary>
        public void Load(string fileName)
        {
            try
            {
                // Load XML Configuration File
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are parsed, but with no resolver set, external DTD files and entities are
                // not fetched.
                settings.DtdProcessing = DtdProcessing.Parse;
                settings.XmlResolver = null;
                // The using block closes the file once XPathDocument has read all of it into
                // memory.
                using (XmlReader xmlReader = XmlReader.Create(Path.Combine(WTPath, fileName), settings))
                    document = new XPathDocument(xmlReader);
                XPathNavigator nav = document.CreateNavigator();

                // Load global Options
                XPathNodeIterator optionNodes = nav.Select(XPathExpression.Compile(CuttingMeasurementXPath));

                // Only the first matching node is read; if there is none, the option keeps its
                // earlier value, which is null on a new instance.
                if (optionNodes.MoveNext())
                    CuttingMeasurementOption = new DrawingXMLCuttingMeasurementOption(optionNodes.Current);
            }
            catch (Exception e)
            {
                // Clearing the field means a stale document from an earlier successful Load is not
                // kept after a failed one.
                document = null;
                // The original exception is kept as the inner exception.
                throw new DrawingXMLConfigException(string.Format("An error has occured when reading XML file from '{0}'", fileName), e);
            }
        }

        /// <summary>
        /// Save Cutting Measurements and Options View in Configuration File
        /// </summary>
        public void Save(DrawingXMLConfigOptions drawingOptionsList)
        {

            //write in XML
            using (XmlTextReader reader = new XmlTextReader(Path.Combine(WTPath, ConfigFileName)))
            {
                reader.XmlResolver = null;
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                // The reader is closed before the writer below opens the same path, because the
                // file cannot be rewritten while the reader still holds it.
                reader.Close();

                // Save measurement Option
                XmlNode cmNode = doc.SelectSingleNode(CuttingMeasurementXPath);
                // Writes the option's value into the element's first attribute; if no such element
                // exists, no measurement is written.
                if (cmNode != null)
                    cmNode.Attributes[0].Value = CuttingMeasurementOption.Value;

                // Save options View
                XmlNode viewsNode = doc.SelectSingleNode(OptionsViewXPathString);
                // Replaces all children of the view with the serialized list; if the view is
                // missing, the options are dropped, but the file is still rewritten.
                if (viewsNode != null)
                    viewsNode.InnerXml = drawingOptionsList.ToXmlString();
                using (XmlTextWriter writer = new XmlTextWriter(Path.Combine(WTPath, ConfigFileName), Encoding.UTF8))
                {
                    // Output uses indented formatting with four spaces per level, in UTF-8.
                    writer.Formatting = Formatting.Indented;
                    writer.Indentation = 4;
                    doc.Save(writer);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Get view and component options for import/export based on its CurrentFunctionName and its CurrentFieldName
        /// </summary>
        public DrawingXMLConfigOptions GetOptions(string functionName, string fieldName)
        {
            // The list is named after the field, and it comes back empty (not null) when nothing
            // matches.
            DrawingXMLConfigOptions optionsList = new DrawingXMLConfigOptions(fieldName);
            XPathNavigator nav = document.CreateNavigator();

            if (nav != null)
            {
                // Both names have to be set before the next line, because OptionsNodesXPathString
                // is built from them; they stay set for a later Save.
                CurrentFunctionName = functionName;
                CurrentFieldName = fieldName;

                XPathNodeIterator optionNodes = nav.Select(XPathExpression.Compile(OptionsNodesXPathString));

                if (optionNodes.Count > 0)
                {
                    while(optionNodes.MoveNext())
                    {
                        // A layermapping child adds one option per layer element inside it, an
                        // optimize child can add several options, and any other child adds exactly
                        // one.
                        if (optionNodes.Current.Name == "layermapping")
                            LoadLayerOptions(optionsList, optionNodes.Current.SelectChildren("layer", optionNodes.Current.NamespaceURI));
                        else if (optionNodes.Current.Name == "optimize")
                            optionsList.AddRange(new DrawingXMLConfigOptimizeOption().GetOptionsFromXMLNode(optionNodes.Current));
                        else
                            optionsList.Add(new DrawingXMLConfigOption(optionNodes.Current));
                    }
                }
            }

            // Lets callers tell an empty result apart, for example when the view is missing from
            // the file.
            optionsList.IsInitiallyEmpty = optionsList.Count == 0;
            return optionsList;
        }

        private void LoadLayerOptions(DrawingXMLConfigOptions optionsList, XPathNodeIterator nodes)
        {
            // Adds one layer option per node, in document order.
            while (nodes.MoveNext())
                optionsList.Add(new DrawingXMLConfigLayerOption(nodes.Current));
        }

    }// end of DrawingXMLConfig

}

/*
 * Builds an XML file from four parallel delimited strings, reads one text value back from such a
 * file, and checks a file against an XSD schema. FillXMLForm turns the strings into ParamItem
 * records through extractParams, then walks them in order. Each record's Mode decides whether it
 * adds an element, an attribute, a group or a section. getNode resolves backslash paths below the
 * current start element and creates any missing elements on the way. The group, section and start
 * elements carry over from record to record, so record order decides where later values land.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Linq;

namespace NorraRa.XML
{
    /// <summary>
    /// One record built from position i of each split string; every field defaults to empty, so
    /// comparisons with "" need no null check.
    /// </summary>
    internal class ParamItem
    {
        internal string Tag { get; set; } = "";
        internal string Name { get; set; } = "";
        internal string Value { get; set; } = "";
        internal string Mode { get; set; } = "";
    }
    public static class xmlNorraRa
    {
        /// <summary>
        /// Splits each string on any character of separator, so a multi-character separator acts as
        /// a set of delimiters. The tags array sets the record count: extra names, values or modes
        /// are ignored, while a shorter array throws out of range, shows the error and yields null.
        /// Index 0 holds an empty record so the caller can always read item i-1.
        /// </summary>
        private static  List<ParamItem> extractParams(string separator, string xTags, string xNames, string xValues, string xModes)
        {
            string[] tags = xTags.Split(separator.ToCharArray());
            string[] names = xNames.Split(separator.ToCharArray());
            string[] values = xValues.Split(separator.ToCharArray());
            string[] modes = xModes.Split(separator.ToCharArray());
            List<ParamItem> paramList = new List<ParamItem> { new ParamItem() };
            for (int i = 0; i < tags.Length; i++)
            {
                try
                {
                    // Only the value is trimmed; tags, names and modes keep surrounding spaces, so
                    // modes must match their letters exactly.
                    paramList.Add(new ParamItem
                    {
                        Tag = tags[i],
                        Name = names[i],
                        Value = values[i].Trim(),
                        Mode = modes[i]
                    });
                }
                
                catch
                (Exception ex)
                {
                    MessageBox.Show(
                        $"{ex.Message} {ex.Source} {ex.StackTrace} {ex.TargetSite}",
                        "extractParams"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    return null;
                }
            }
            return paramList;
        }

        /// <summary>
        /// Walks a backslash path from node, reusing the first child element with each name or
        /// creating it, and returns the last one. An empty tag falls back to defaultTag, and if
        /// both are empty node itself is returned. Example: "a\b" becomes "a\b\", splits into a, b
        /// and a trailing empty entry that the loop skips, giving node/a/b.
        /// </summary>
        private static XmlNode getNode(XmlNode node, string tag, string defaultTag)
        {
            if (tag == "")
                tag = defaultTag;
            if (tag == "")
                return node;
            tag += tag.EndsWith(@"\") ? "" : @"\";
            string[] tags = tag.Split('\\');
            for (int i = 0; i < tags.Length - 1; i++)
            {
                if (node[tags[i]] != null)
                    node = node[tags[i]];
                else
                    node = node.AppendChild(node.OwnerDocument.CreateElement(tags[i]));
            }
            return node;
        }

        public static void FillXMLForm(string separator, string xMainTag, string xNameSpace, string filename, string tags, string names, string values, string modes, bool a)
        {
            List<ParamItem> paramList = extractParams(separator, tags, names, values, modes);
            if (paramList == null)
                return;
            try
            {
                XmlDocument doc = new XmlDocument();

                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                XmlElement root;
                // With a namespace, a main tag like "p:Root" gives prefix p and local name Root;
                // without one the whole string is the element name.
                if (string.IsNullOrEmpty(xNameSpace))
                    root = doc.CreateElement(xMainTag);
                else
                    root = doc.CreateElement(xMainTag.Split(':').First(), xMainTag.Split(':').Last(), xNameSpace);
                // DocumentElement is still null here, so the declaration is appended as the first
                // child and the root follows it.
                doc.InsertBefore(xmldecl, doc.DocumentElement);
                doc.AppendChild(root);

                XmlNode node;
                XmlNode startNode = root;
                XmlNode group = root;
                XmlNode lastStable = root;
                XmlNode current = root;
                // Starts at 1 to skip the empty record, so paramList[i - 1] is always valid.
                for (int i = 1; i < paramList.Count; i++)
                {
                    if (paramList[i].Mode != "R" && paramList[i].Mode != "S")
                        if (paramList[i].Tag == "")
                            paramList[i].Tag = paramList[i - 1].Tag;

                    if (paramList[i].Mode == "V")
                    {
                        // The ".." tag skips path resolution and puts the element straight under
                        // startNode.
                        if (paramList[i].Tag == "..")
                        {
                            node = startNode.AppendChild(doc.CreateElement(paramList[i].Name));
                            node.InnerText = paramList[i].Value;
                        }
                        else
                        {
                            node = getNode(startNode, paramList[i].Tag, paramList[i - 1].Tag);
                            node = node.AppendChild(doc.CreateElement(paramList[i].Name));
                            node.InnerText = paramList[i].Value;
                        }
                    }
                    if (paramList[i].Mode == "A")
                    {
                        node = getNode(startNode, paramList[i].Tag, paramList[i - 1].Tag);
                        // The attribute goes on the resolved path element itself, not on a new
                        // child.
                        node.Attributes.Append(doc.CreateAttribute(paramList[i].Name)).Value = paramList[i].Value;
                    }
                    if (paramList[i].Mode == "I")
                    {
                        node = getNode(startNode, paramList[i].Tag, paramList[i - 1].Tag);
                        node = node.AppendChild(doc.CreateElement(paramList[i].Name));
                        node.InnerText = paramList[i].Value;
                    }

                    if (paramList[i].Mode == "R")
                    {
                        // An R record resolves its path from the document root, not from
                        // startNode, and opens a new group element; an empty name returns to the
                        // root. Clearing its tag means a next record with an empty tag inherits
                        // nothing and stays at the new start.
                        if (paramList[i].Name != "")
                        {
                            node = getNode(doc.DocumentElement, paramList[i].Tag, paramList[i - 1].Tag);
                            group = node.AppendChild(doc.CreateElement(paramList[i].Name));
                            paramList[i].Tag = "";
                        }
                        else
                        {
                            group = doc.DocumentElement;
                        }
                        startNode = group;
                    }

                    if (paramList[i].Mode == "S")
                    {
                        if (paramList[i].Name != "")
                        {
                            // Value picks the section step: "0" opens a new base section under the
                            // group, "+" adds a section under that base, and "-" goes back to the
                            // base; any other value leaves current unchanged.
                            switch (paramList[i].Value)
                            {
                                case "0":
                                    node = getNode(group, paramList[i].Tag, paramList[i - 1].Tag);
                                    lastStable = node.AppendChild(doc.CreateElement(paramList[i].Name));
                                    current = lastStable;
                                    break;
                                case "+":
                                    node = getNode(lastStable, paramList[i].Tag, paramList[i - 1].Tag);
                                    current = node.AppendChild(doc.CreateElement(paramList[i].Name));
                                    break;
                                case "-":
                                    current = lastStable;
                                    break;
                            }
                        }
                        else
                        {
                            // An S record with no name drops back to the group element itself.
                            current = group;
                        }
                        startNode = current;
                        paramList[i].Tag = "";
                    }

                }

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                // Writes with tab indentation, replacing any existing file at filename.
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    doc.Save(writer);
                }
            }
            catch
            (Exception ex)
            {
                MessageBox.Show(
                    $"{ex.Message}\n {ex.Source}\n {ex.StackTrace}\n {ex.TargetSite}"
                    , "FillXMLForm"
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads without an XML resolver, so external resources the file names are not fetched,
        /// then reads root/appName/field. A missing field gives "", while a missing appName element
        /// throws a null reference that is shown in a message box before "" is returned.
        /// </summary>
        public static string XMLtoString(string appName, string filename, string field)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(filename);
                return doc.DocumentElement[appName][field]?.InnerText??"";
            }
            catch
                (Exception ex)
            {
                MessageBox.Show(
                    $"{ex.Message}\n {ex.Source}\n {ex.StackTrace}\n {ex.TargetSite}\n {appName} {filename} {field}",
                    "XMLtoString",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return "";
        }

        /// <summary>
        /// An empty result means the reader reported no schema error or warning.
        /// </summary>
        public static string XMLXSDValidate(string XSDFile, string XMLFile)
        {
            return new XMLValidator(XSDFile, XMLFile).Messages;
        }

    }

    public class XMLValidator
    {
        public string Messages { get; private set; } = "";
        public XMLValidator(string XSDFile, string XMLFile)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // A null target namespace takes the namespace declared in the schema file. A schema
            // that fails to load, or a missing XML file, throws out of this constructor rather
            // than being collected.
            settings.Schemas.Add(null, XSDFile);
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);

            // Reading to the end is what drives validation; each problem is collected by the
            // handler, and a file that is not well-formed is collected as an error, instead of
            // throwing.
            using (XmlReader reader = XmlReader.Create(XMLFile, settings))
            {
                try
                {
                    while (reader.Read());
                }
                catch (XmlException ex)
                {
                    Messages += "Error" + String.Format("[Line: {0}, Column: {1}]: {2}", ex.LineNumber, ex.LinePosition, ex.Message) + Environment.NewLine;
                }
            }
        }

        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Each message becomes one line marked Error or Warning; when the event carries no
            // exception, line and column print empty.
            Messages += (e.Severity == XmlSeverityType.Error ? "Error" : "Warning")
                        + String.Format("[Line: {0}, Column: {1}]: {2}", e.Exception?.LineNumber, e.Exception?.LinePosition, e.Message) + Environment.NewLine;
        }
    }
}

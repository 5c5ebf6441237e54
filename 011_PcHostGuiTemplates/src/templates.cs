using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace PcHostGui.Templates {


    /// <summary>
    /// Tree-hierarchy representation of basic XML data.
    /// </summary>
    public class SimpleXmlTree {

        private SimpleXmlContainerNode _root;  // the root node of the tree
        public SimpleXmlContainerNode Root {
            get { return _root; }
            set { _root = value; }
        }

        /// <summary>
        /// Constructs the tree from root.
        /// </summary>
        public SimpleXmlTree(SimpleXmlContainerNode pRoot) {
            _root = pRoot;
        }

        /// <summary>
        /// Constructs the tree, creating a new root with provided name.
        /// </summary>
        public SimpleXmlTree(String pRootName)
            : this(new SimpleXmlContainerNode(pRootName)) {
        }

        /// <summary>
        /// Gets a string representing the tree.
        /// </summary>
        public String GetStringDump() {
            StringBuilder builder = new StringBuilder();
            GetStringDump(builder, Root, 0);
            return builder.ToString();
        }

        /// <summary>
        /// Recursive method for builing a string representing the tree.
        /// </summary>
        private static void GetStringDump(StringBuilder pBuilder, SimpleXmlNode pNode, int pIndent) {
            if (pNode is SimpleXmlValueNode) {
                // Two spaces per level, so a node at depth 3 gets 6 spaces. A null node adds
                // nothing.
                pBuilder.AppendFormat("{0}VNode [{1}]=<{2}>\r\n", "".PadLeft(pIndent * 2, ' '), pNode.Name, ((SimpleXmlValueNode)pNode).Value);
            } else if (pNode is SimpleXmlContainerNode) {
                pBuilder.AppendFormat("{0}CNode [{1}]\r\n", "".PadLeft(pIndent * 2, ' '), pNode.Name);
                foreach (SimpleXmlNode node in ((SimpleXmlContainerNode)pNode).Children) {
                    GetStringDump(pBuilder, node, pIndent + 1);
                }
            }
        }


        /// <summary>
        /// Returns a string-representation of the tree structured as XML.
        /// </summary>
        public String ToXml() {
            StringWriter stringOut = new StringWriter();
            XmlTextWriter xmlOut = new XmlTextWriter(stringOut); // no knowledge of file... still no need to dispose. just garbage-collect
            xmlOut.Formatting = Formatting.Indented;
            xmlOut.Indentation = 2;

            xmlOut.WriteStartDocument();
            ToXml(xmlOut, Root);
            xmlOut.WriteEndDocument();
            return stringOut.ToString();
        }


        /// <summary>
        /// Recursive method for writing XML-string.
        /// </summary>
        private static void ToXml(XmlWriter pXmlOut, SimpleXmlNode pNode) {

            if (pNode is SimpleXmlContainerNode) {
                pXmlOut.WriteStartElement("struct");
                pXmlOut.WriteAttributeString("name", pNode.Name);
                foreach (SimpleXmlNode node in ((SimpleXmlContainerNode)pNode).Children) {
                    ToXml(pXmlOut, node);
                }
                pXmlOut.WriteEndElement();
            } else if (pNode is SimpleXmlValueNode) {
                pXmlOut.WriteStartElement("value");
                pXmlOut.WriteAttributeString("name", pNode.Name);
                // WriteString escapes markup characters, so any value text round-trips through
                // FromXml.
                pXmlOut.WriteString(((SimpleXmlValueNode)pNode).Value);
                pXmlOut.WriteEndElement();
            }
        }


        /// <summary>
        /// Returns a SimpleXmlTree structured per the provided string.
        /// </summary>
        public static SimpleXmlTree FromXml(String pXmlString) {
            StringReader stringIn = new StringReader(pXmlString);
            XmlTextReader xmlIn = new XmlTextReader(stringIn); // no knowledge of file... still no need to dispose. just garbage-collect
            // A DTD causes an exception rather than being processed, and no external resources are
            // resolved.
            xmlIn.DtdProcessing = DtdProcessing.Prohibit;
            xmlIn.XmlResolver = null;
            xmlIn.WhitespaceHandling = WhitespaceHandling.None; // ignore blank lines
            // The first Read consumes the XML declaration that ToXml always writes; the second
            // lands on the root element. Input without a declaration would start the recursion one
            // node too late.
            xmlIn.Read(); // read start of document
            xmlIn.Read(); // read first element

            // If the top element is a value rather than a struct, the cast gives null and the tree
            // has a null root.
            return new SimpleXmlTree(FromXml(xmlIn) as SimpleXmlContainerNode);
        }


        /// <summary>
        /// Recursively processes XML-string and returns a tree of nodes.
        /// </summary>
        private static SimpleXmlNode FromXml(XmlReader pXmlIn) {
            String type = pXmlIn.Name;
            // Only the first attribute is checked, and it must be "name". An element with no
            // attributes leaves the reader on the element itself, whose name is never "name", so
            // it throws.
            pXmlIn.MoveToFirstAttribute();
            if (pXmlIn.Name != "name") {
                throw new ApplicationException("XML tree improperly formed - attributes must have name \"name\"!");
            }
            String name = pXmlIn.Value;
            // Return to the element so ReadString reads its content rather than the attribute.
            pXmlIn.MoveToElement();
            if (type == "value") {
                bool isEmpty = pXmlIn.IsEmptyElement;
                String value = pXmlIn.ReadString();
                // For a non-empty element ReadString stops on the end tag. Consuming it leaves the reader on the next
                // sibling, which the struct loop expects.
                if (isEmpty) pXmlIn.Read(); else pXmlIn.ReadEndElement();

                return new SimpleXmlValueNode(name, value);
            } else if (type == "struct") {
                SimpleXmlContainerNode node = new SimpleXmlContainerNode(name);

                bool doLoop = !pXmlIn.IsEmptyElement;
                // Step past the struct's start tag to its first child or its own end tag.
                pXmlIn.Read();
                while (doLoop) {
                    if (pXmlIn.NodeType == XmlNodeType.EndElement) {
                        doLoop = false;
                        // Move past this struct's end tag so the caller continues at the next
                        // sibling.
                        pXmlIn.Read();
                    } else if (pXmlIn.NodeType == XmlNodeType.Element) {
                        // Self-closing children, whether value or struct, are added like any
                        // other child.
                        node.Children.Add(FromXml(pXmlIn));
                    } else {
                        // Text, comments or end of input inside a struct are rejected. Truncated
                        // input reaches end of input here.
                        throw new ApplicationException("XML tree improperly formed - read element that was not start/end!");
                    }
                }

                return node;
            } else {
                throw new ApplicationException("XML tree improperly formed - nodes must be named value or struct!");
            }
        }
    }





    /// <summary>
    /// Abstract representation of a node in the tree. Either a value node or container node.
    /// </summary>
    public abstract class SimpleXmlNode {

        private SimpleXmlNode _parent;
        public SimpleXmlNode Parent {
            get { return _parent; }
            set { _parent = value; }
        }

        private String _name;
        public String Name {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Recursive method for exact comparison of nodes. 
        /// </summary>
        abstract public bool EqualsExactly(SimpleXmlNode pNode);

        protected SimpleXmlNode() {}
    }



    /// <summary>
    /// Value node for Tree Hierarchy templates.
    /// </summary>
    public class SimpleXmlValueNode : SimpleXmlNode {

        private String _value;
        public String Value {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Constuctor for SimpleXmlValueNode.
        /// </summary>
        public SimpleXmlValueNode(String pName, String pValue) {
            Name = pName;
            Value = pValue;
        }

        override public bool EqualsExactly(SimpleXmlNode pNode) {
            if (pNode is SimpleXmlValueNode) {
                // Ordinal, case-sensitive comparison. Two null values count as equal.
                return Name == pNode.Name
                    && Value == ((SimpleXmlValueNode)pNode).Value;
            } else return false;
        }
    }




    /// <summary>
    /// Container node for Tree Hierarchy templates.
    /// </summary>
    public class SimpleXmlContainerNode : SimpleXmlNode {

        private SimpleXmlNodeList _children;
        public SimpleXmlNodeList Children {
            get { return _children; }
        }

        /// <summary>
        /// Constructor for SimpleXmlContainerNode.
        /// </summary>
        public SimpleXmlContainerNode(String pName) {
            Name = pName;
            _children = new SimpleXmlNodeList();
        }

        override public bool EqualsExactly(SimpleXmlNode pNode) {
            if (pNode is SimpleXmlContainerNode) {
                SimpleXmlContainerNode cNode = (SimpleXmlContainerNode)pNode;
                return Name == cNode.Name 
                    && cNode.Children.EqualsExactly(Children);
            } else return false;
        }
    }



    public class SimpleXmlNodeList : List<SimpleXmlNode> {

        public SimpleXmlNodeList() : base() { }

        /// <summary>
        /// Recursive method for exactly comparing lists of nodes and sub-nodes.
        /// </summary>
        public bool EqualsExactly(SimpleXmlNodeList pList) {
            // Order matters: the same children in a different order do not match.
            if (Count == pList.Count) {
                for (int i = 0; i < Count; i++) {
                    if (!this[i].EqualsExactly(pList[i])) return false;
                }
                return true;
            } else return false;
        }
    }

}

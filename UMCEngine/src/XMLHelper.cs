using System;
using System.Xml;

namespace UMCEngine
{
    /// <summary>
    /// Helper class encapsulating methods for easily working with XML files
    /// </summary>
    public class XMLHelper
    {
	    /// <summary>
	    /// Private constructor so the class is only used through its static methods.
	    /// </summary>
	    private XMLHelper()
	    {
	    }

        /// <summary>
        /// Create a child node and append it to the given parent node 
        /// </summary>
        /// <param name="parentNode">Node which the child node will be appended to</param>
        /// <param name="nodeName">Child node name</param>
        /// <returns>Newly created node</returns>
        public static XmlNode CreateChildNode(XmlNode parentNode, string nodeName)
        {
            // OwnerDocument is null when parentNode is itself an XmlDocument, so the parent must
            // be an element inside a document.
            XmlDocument doc = parentNode.OwnerDocument;
            XmlNode child = doc.CreateElement(nodeName);
            // The child is appended after any existing children, so repeated calls keep call
            // order.
            parentNode.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Create a child node and append it to the given parent node 
        /// </summary>
        /// <param name="parentNode">Node which the child node will be appended to</param>
        /// <param name="nodeName">Child node name</param>
        /// <param name="innerValue">Child node InnerText value</param>
        /// <returns>Newly created node</returns>
        public static XmlNode CreateChildNode(XmlNode parentNode, string nodeName, string innerValue)
        {
            XmlDocument doc = parentNode.OwnerDocument;
            XmlNode child = doc.CreateElement(nodeName);
            // InnerText is set before appending; special characters are escaped as text, not
            // parsed as markup.
            child.InnerText = innerValue;
            parentNode.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Create an attribute and append it to the give XMLNode
        /// </summary>
        /// <param name="node">XMLNode parent which the attribute will be appended to</param>
        /// <param name="attributeName">Attribute name</param>
        /// <param name="attributeValue">Attribute value</param>
        public static void CreateNodeAttribute(XmlNode node, string attributeName, string attributeValue)
        {
            XmlDocument doc = node.OwnerDocument;
            XmlAttribute attribute = doc.CreateAttribute(attributeName);
            attribute.Value = attributeValue;
            // Attributes is null for non-element nodes; if an attribute with the same name exists,
            // Append replaces it.
            node.Attributes.Append(attribute);
        }

        /// <summary>
        /// Get the value of the attribute in the given XMLNode
        /// </summary>
        /// <param name="node">XMLNode which holds the attribute</param>
        /// <param name="attributeName">Attribute name</param>
        public static string GetNodeAttribute(XmlNode node, string attributeName)
        {
            // A missing attribute makes the indexer return null, and reading Value then throws
            // NullReferenceException rather than returning null.
            return node.Attributes[attributeName].Value;
        }

        /// <summary>
        /// Returns the child node with the given name from the given parent node
        /// </summary>
        /// <param name="parentNode">Node of the child</param>
        /// <param name="childNodeName">Name of the child node</param>
        /// <returns>The child node found on the by child node name or null</returns>
        public static XmlNode GetChildNodeByName(XmlNode parentNode, string childNodeName)
        {
            // Only direct children are searched, and the first match by Name wins; the name
            // includes any prefix, so "x:unit" does not match "unit".
            for (int i = 0; i < parentNode.ChildNodes.Count; i++)
            {
                if (parentNode.ChildNodes[i].Name == childNodeName)
                { return parentNode.ChildNodes[i]; }
            }
            return null;
        }

        /// <summary>
        /// Returns the inner text of the child node with the given name from the given parent node
        /// </summary>
        /// <param name="parentNode">Node of the child</param>
        /// <param name="childNodeName">Name of the child node</param>
        /// <returns>Inner text of the child node or null</returns>
        public static string GetChildInnerText(XmlNode parentNode, string childNodeName)
        {
            // Same search as GetChildNodeByName; null means no such child, while an existing empty
            // child gives an empty string.
            for (int i = 0; i < parentNode.ChildNodes.Count; i++)
            {
                if (parentNode.ChildNodes[i].Name == childNodeName)
                { return parentNode.ChildNodes[i].InnerText; }
            }
            return null;
        }
    }
}

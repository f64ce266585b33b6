/*
 * Reads optional XML values, either an attribute's value or the trimmed inner text of the first
 * child matched by an XPath with a namespace manager, returning null when nothing is found.
 */
using System.Xml;

namespace NHibernate.Util 
{
    public class XmlHelper
    {
        public static string GetAttributeValue(XmlNode node, string attributeName)
        {
            XmlAttribute att = node.Attributes[attributeName];
            return att == null ? null : att.Value;
        }

        public static string ElementTextTrim(XmlNode node, string elementName, XmlNamespaceManager nsmgr)
        {
            XmlNode childNode = node.SelectSingleNode(elementName, nsmgr);
            return childNode == null ? null : childNode.InnerText.Trim();
        }
    }
}

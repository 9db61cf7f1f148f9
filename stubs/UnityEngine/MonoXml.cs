// Part of the stand-in for Unity's Mono.Xml: SecurityParser, which reads XML text into a System.Security.SecurityElement tree
// (attribute values and text are stored escaped, as SecurityElement holds them; whitespace-only text is dropped).
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            root = null;
            var stack = new Stack<SecurityElement>();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, IgnoreComments = true, IgnoreProcessingInstructions = true };
            using var reader = XmlReader.Create(new StringReader(xml.TrimStart('\uFEFF')), settings);
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        var el = new SecurityElement(reader.Name);
                        if (root == null) root = el; else stack.Peek().AddChild(el);
                        bool empty = reader.IsEmptyElement;
                        for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
                            el.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
                        reader.MoveToElement();
                        if (!empty) stack.Push(el);
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        if (stack.Count > 0) stack.Peek().Text = SecurityElement.Escape(reader.Value);
                        break;
                    case XmlNodeType.EndElement:
                        stack.Pop();
                        break;
                }
            }
        }

        public SecurityElement ToXml() => root;
    }
}

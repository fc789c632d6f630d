// Stand-in for the XliffParser library's XlfDocument, XlfFile, XlfTransUnit and XlfDialect (the
// rest of the library is in LpClient/src/XliffParser): reads and writes XLIFF 1.x files with
// System.Xml.Linq.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace XliffParser
{
    public enum XlfDialect
    {
        Standard,
        RCWinTrans11,
        MultilingualAppToolkit
    }

    public class XlfDocument
    {
        private readonly XDocument _document;

        public XlfDocument(string fileName)
        {
            FileName = fileName;
            _document = XDocument.Load(fileName);
        }

        private XlfDocument(XDocument document)
        {
            _document = document;
        }

        public string FileName { get; private set; }

        public IEnumerable<XlfFile> Files
        {
            get { return _document.Root.Elements().Where(e => e.Name.LocalName == "file").Select(e => new XlfFile(e)); }
        }

        public static XlfDocument Parse(string text)
        {
            return new XlfDocument(XDocument.Parse(text));
        }

        public static XlfDocument Parse(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return new XlfDocument(XDocument.Load(stream));
            }
        }

        /// <summary>
        /// Writes the document back to the file it was loaded from.
        /// </summary>
        public void Save()
        {
            using (var writer = new StreamWriter(FileName, false, new UTF8Encoding(false)))
            {
                _document.Save(writer);
            }
        }
    }

    public class XlfFile
    {
        private readonly XElement _node;

        public XlfFile(XElement node)
        {
            _node = node;
        }

        public IEnumerable<XlfTransUnit> TransUnits
        {
            get { return _node.Descendants().Where(e => e.Name.LocalName == "trans-unit").Select(e => new XlfTransUnit(e)); }
        }

        /// <summary>
        /// Updates the unit with the id, or adds it to the file's body (made when missing).
        /// </summary>
        public XlfTransUnit AddOrUpdateTransUnit(string id, string source, string target, XlfDialect dialect)
        {
            // The dialect argument is ignored in this stub, so units are found and made by their
            // plain id attribute, unlike XliffParser, which uses the dialect to choose how a new
            // unit's id is written.
            var unit = TransUnits.FirstOrDefault(u => u.Id == id);
            if (unit == null)
            {
                var ns = _node.Name.Namespace;
                var body = _node.Elements().FirstOrDefault(e => e.Name.LocalName == "body");
                if (body == null)
                {
                    body = new XElement(ns + "body");
                    _node.Add(body);
                }
                var element = new XElement(ns + "trans-unit", new XAttribute("id", id));
                body.Add(element);
                unit = new XlfTransUnit(element);
            }
            unit.Source = source;
            unit.Target = target;
            return unit;
        }
    }

    public class XlfTransUnit
    {
        private readonly XElement _node;

        public XlfTransUnit(XElement node)
        {
            _node = node;
        }

        public string Id
        {
            get { return XmlUtil.GetAttributeIfExists(_node, "id"); }
        }

        public string Source
        {
            get { return GetText("source"); }
            set { SetText("source", value); }
        }

        public string Target
        {
            get { return GetText("target"); }
            set { SetText("target", value); }
        }

        private string GetText(string name)
        {
            var element = _node.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? null : element.Value;
        }

        private void SetText(string name, string value)
        {
            var element = _node.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            if (element == null)
            {
                element = new XElement(_node.Name.Namespace + name);
                _node.Add(element);
            }
            element.Value = value ?? string.Empty;
        }
    }
}

/*
 * Provides attribute readers for LINQ to XML elements and simple types for XLIFF state, tool and
 * header data. When an attribute is missing, the readers return empty or zero defaults instead of
 * throwing. XlfTool only stores values set by callers.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace XliffParser
{
    public static class XmlUtil
    {
        public static string GetAttributeIfExists(XElement node, string name)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            // A missing attribute returns string.Empty, so callers can't tell it apart from an
            // attribute that is present but empty.
            if (node.Attributes(name).Any())
                return node.Attribute(name).Value;
            else
                return string.Empty;
        }

        public static int GetIntAttributeIfExists(XElement node, string name)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            // A missing attribute returns 0, but a present value that isn't a number makes
            // int.Parse throw.
            if (node.Attributes(name).Any())
                return int.Parse(node.Attribute(name).Value);
            else
                return 0;
        }

        public static string NormalizeLineBreaks(string s)
        {
            // Only carriage returns are removed: CRLF becomes LF, while a lone CR disappears
            // instead of becoming a line break.
            return s.Replace("\r", string.Empty);
        }

    }

    public class XlfState
    {
        public enum Predefined
        {
            Final,
            NeedsAdaptation,
            NeedsL10n,
            NeedsReviewAdaptation,
            NeedsReviewL10n,
            NeedsReviewTranslation,
            NeedsTranslation,
            New,
            SignedOff,
            Translated
        }

        public XlfState()
        {
        }

        private bool IsUserDefined { get; set; }
    }

    public class XlfTool
    {
        public XlfTool()
        {
        }

        public string Company { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
    }

    public class XlfHeader
    {
        public XlfHeader(XElement e)
        {
        }
    }
}

/*
 * Holds text that ConfigBase.WriteXml writes as an XML comment just above the marked property's
 * element.
 */
using System;

[AttributeUsage(AttributeTargets.Property)]
public class XmlCommentAttribute : Attribute
{
    public string Value { get; set; }
}

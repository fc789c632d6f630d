/*
 * Reads and writes a config class as XML by reflection over its public properties, for subclasses
 * that inherit this IXmlSerializable implementation. WriteXml writes each property as an element
 * named after it, preceded by any XmlCommentAttribute text. It recurses into nested
 * IXmlSerializable values and wraps array items in one element. ReadXml works in reverse: Read
 * consumes the class's own tags, ReadProperties looks up each child element's name as a property,
 * and SolveWhichTypeToRead hands it to ReadValue, ReadObject or ReadEnumerable. Read failures are
 * logged rather than thrown, so a bad file can leave some properties unread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using IxneBex.Logging.Common;

namespace SubServerCommon.Utilities
{
    /// <summary>
    /// This class is used for recursive reading and writing to xml files.
    /// </summary>
    public class ConfigBase : IXmlSerializable
    {
        protected static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Subclasses also need a public parameterless constructor, because ReadObject and
        /// ReadEnumerable create nested configs with Activator.CreateInstance.
        /// </summary>
        public ConfigBase()
        {
        }
        
        /// <summary>
        /// Both Write and Read consider value types (including strings), Enums, IXmlSerializable classes and arrays. Array can contain value types (including string.
        /// Enums), or IXmlSerializable classes. Other collections are not supported.
        /// 
        /// If you use this class with other object types than mentioned, it will crash.
        /// 
        /// Contributing:
        /// To support other collection types than Array, you need to modify WriteXml to read the IEnumerable collection through the IEnumerable interface, and edit ReadXml to read the new types
        /// If you need to support non linear collections such as Dictionary or HashSet, more modifications will be needed in both methods.
        /// 
        /// To support other value types than mentioned value types, you need to edit the ReadXml method.
        /// 
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Elements follow the order GetProperties returns, which is not fixed. ReadProperties
            // finds properties by element name, so reading does not depend on that order.
            var properties = GetType().GetProperties();
            foreach (var property in properties)
            {

                // The comment is written before the element. Single finds exactly one attribute,
                // because IsDefined confirmed it is there and the attribute allows one per
                // property.
                if (property.IsDefined(typeof (XmlCommentAttribute), false))
                {
                    writer.WriteComment(
                        property.GetCustomAttributes(typeof (XmlCommentAttribute), false)
                            .Cast<XmlCommentAttribute>().Single().Value);
                }

                var interfaces = property.PropertyType.GetInterfaces();
                // The string check must come before the IEnumerable check. String implements
                // IEnumerable, so otherwise a string would be written as one element per
                // character.
                if (property.PropertyType == typeof (string))
                {
                    writer.WriteElementString(property.Name, (string)property.GetValue(this, null));
                }
                else if (property.PropertyType == typeof (bool))
                {
                    // Lower case matters because ReadElementContentAs parses booleans with
                    // XmlConvert. XmlConvert accepts true and false but rejects True, which is the
                    // form bool.ToString gives.
                    writer.WriteElementString(property.Name, ((bool)property.GetValue(this, null)).ToString().ToLower());
                }
                else if (property.PropertyType == typeof (DateTime))
                {
                    // Dates are written as the day, in the form ReadValue parses, so a saved date
                    // reads back.
                    writer.WriteElementString(property.Name, ((DateTime)property.GetValue(this, null)).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
                }
                else if (interfaces.Contains(typeof(System.Collections.IEnumerable)))
                {
                    writer.WriteStartElement(property.Name);

                    // A null collection is replaced by an empty array, so it is written as an
                    // empty wrapper element. ReadEnumerable reads that back as a zero-length
                    // array.
                    var enumerable = property.GetValue(this, null) as System.Collections.IEnumerable ?? new System.Collections.IEnumerable[0];
                    
                    foreach (var o in enumerable)
                    {
                        // Serializable items are named after their runtime type, and other items
                        // after SolveUserFriendlyName. ReadEnumerable reads items in order without
                        // checking these names. For example, an int[] holding 1 and 2 comes out as
                        // <int>1</int><int>2</int>.
                        if (o.GetType().GetInterfaces().Contains(typeof(IXmlSerializable)))
                        {
                            writer.WriteStartElement(o.GetType().Name);
                            var config = o as IXmlSerializable;
                            config.WriteXml(writer);
                            writer.WriteEndElement();
                        }
                        else
                            writer.WriteElementString(SolveUserFriendlyName(o.GetType()), Convert.ToString(o, CultureInfo.InvariantCulture));
                    }
                    writer.WriteEndElement();
                }else if (interfaces.Contains(typeof(IXmlSerializable)))
                {
                    // A null nested config is written as a newly constructed one. Its element is
                    // therefore always present and reads back as an instance, not null.
                    var config = property.GetValue(this, null) as IXmlSerializable ?? Activator.CreateInstance(property.PropertyType) as IXmlSerializable;
                    writer.WriteStartElement(property.Name);
                    config.WriteXml(writer);
                    writer.WriteEndElement();
                }
                else
                {
                    // The fallback writes the value in the invariant culture, the form
                    // ReadElementContentAs reads; a null value is written as an empty element.
                    writer.WriteElementString(property.Name, Convert.ToString(property.GetValue(this, null), CultureInfo.InvariantCulture));
                }
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Any exception stops reading this config and is only logged. Properties read before it
        /// keep their new values, and the rest keep the values they had on construction.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            try
            {
                Read(reader);
            }
            catch (Exception e)
            {
                Log.Error(e); 
            }
        }

        private void Read(XmlReader reader)
        {
            // For <Conf><A>1</A></Conf>, ReadStartElement moves onto <A>, ReadProperties reads it
            // and stops at </Conf>, and the end-tag check below consumes that tag. For
            // <Conf></Conf>, ReadProperties is skipped and the reader goes straight to that check.
            if (!reader.IsEmptyElement)
            {

                reader.ReadStartElement();
                if (reader.NodeType != XmlNodeType.EndElement)
                {
                    ReadProperties(reader);
                }
            }
            else
            {
                reader.ReadStartElement();
            }
            if (reader.NodeType == XmlNodeType.EndElement)
                reader.ReadEndElement();
        }

        private void ReadProperties(XmlReader reader)
        {
            // classDepth is the depth of the first child. The loop runs while the reader stays
            // among the children and ends at the parent's end tag, one level up.
            var classDepth = reader.Depth;

            while (reader.Depth >= classDepth)
            {
                // Nodes without a name, such as the comments WriteXml writes or text, are stepped
                // over one at a time.
                if (!String.IsNullOrEmpty(reader.Name))
                {
                    // Matching compares the exact, case-sensitive element name against the public
                    // properties of the runtime type.
                    var property = GetType().GetProperty(reader.Name);

                    if (property != null)
                    {
                        var interfaces = property.PropertyType.GetInterfaces();
                        SolveWhichTypeToRead(reader, property, interfaces);
                    }
                    else
                    {
                        var lineInfo = (IXmlLineInfo) reader;
                        var line = lineInfo.LineNumber;
                        Log.Error("Could not find corresponding property " + reader.Name + " from class " + GetType().Name +
                                          ", config xml contains extra/un-needed information/elements or mismatch names, consider removing extra info from the config file. Line number: " + line);

                        // The unknown element is skipped by reading until the reader is back at
                        // its depth. For an element with content, that point is its end tag.
                        var depth = reader.Depth;
                        do
                        {
                            reader.Read();
                        } while (reader.Depth > depth);
                    }
                }
                else
                {
                    reader.Read();
                }
            }
        }
        
        private void SolveWhichTypeToRead(XmlReader reader, PropertyInfo property, Type[] interfaces)
        {
            // Arrays go to ReadEnumerable and non-array IXmlSerializable types go to ReadObject.
            // Everything else, including strings and enums, goes to ReadValue.
            if (!property.PropertyType.IsArray)
            {
                if (!interfaces.Contains(typeof (IXmlSerializable)))
                {
                    ReadValue(reader, property);
                }else 
                    ReadObject(reader, property);
            }
            else
            {
                ReadEnumerable(reader, property);
            }
        }

        private void ReadValue(XmlReader reader, PropertyInfo property)
        {
            object value;
            if (property.PropertyType.IsEnum)
            {
                var stringValue = reader.ReadElementContentAsString();
                // Enum.Parse accepts a member name or a number and throws on anything else. That
                // exception is not caught here, so it ends the read of this config through
                // ReadXml.
                value = Enum.Parse(property.PropertyType, stringValue);
            }else if (property.PropertyType == typeof (DateTime))
            {
                var format = "dd.MM.yyyy";
                var dateString = reader.ReadElementContentAsString();
                DateTime parsedDate;
                // The parse result is ignored, so text not in the day.month.year form leaves
                // parsedDate at DateTime.MinValue with nothing logged.
                DateTime.TryParseExact(dateString, format, CultureInfo.InvariantCulture, DateTimeStyles.None,out parsedDate);
                value = parsedDate;
            }
            else
            {
                try
                {
                    value = reader.ReadElementContentAs(property.PropertyType, null);
                }
                catch (FormatException)
                {
                    // A malformed value falls back to the type's default, and the error is logged.
                    // For example, abc for an int property gives 0.
                    value = GetDefault(property.PropertyType);
                    Log.Error("Error in the format, creating default value for " + GetType().Name);
                }
                catch (XmlException)
                {
                    value = GetDefault(property.PropertyType);
                    Log.Error("Error in the format, creating default value for " + GetType().Name);
                }
            }

            try
            {
                // SetValue throws ArgumentException when, for example, the property has no set
                // accessor. Such a property is logged and keeps its value.
                property.SetValue(this, value, null);
            }
            catch (ArgumentException e)
            {
                Log.Error("Error in property " +property.Name+": "+e);
            }
            
        }

        private void ReadObject(XmlReader reader, PropertyInfo property)
        {

            // A fresh instance replaces the current value and reads its own start and end tags
            // through its ReadXml. With ConfigBase's ReadXml, failures inside it are logged there,
            // and the partly read instance is still assigned.
            var instance = Activator.CreateInstance(property.PropertyType);
            var config = instance as IXmlSerializable;
            config.ReadXml(reader);
            property.SetValue(this, instance, null);
        }

        private void ReadEnumerable(XmlReader reader, PropertyInfo property)
        {
            Array array;
            if (reader.IsEmptyElement)
            {
                // An empty array element (<A />, as WriteXml writes it) has no end tag.
                array = Array.CreateInstance(property.PropertyType.GetElementType(), 0);
                reader.ReadStartElement();
            }else
            {
                reader.ReadStartElement();
                var listType = typeof(List<>).MakeGenericType(property.PropertyType.GetElementType());
                var constructor = listType.GetConstructor(Type.EmptyTypes);

                if (constructor != null)
                {


                    var list = new List<object>();
                    var depth = reader.Depth;
                    do
                    {
                        if (reader.NodeType != XmlNodeType.EndElement)
                        {
                            var interfaces = property.PropertyType.GetElementType().GetInterfaces();
                            if (!interfaces.Contains(typeof (IXmlSerializable)))
                            {
                                object value;
                                if (property.PropertyType.GetElementType().IsEnum)
                                {
                                    var stringValue = reader.ReadElementContentAsString();
                                    value = Enum.Parse(property.PropertyType.GetElementType(), stringValue);
                                }
                                else if (property.PropertyType.GetElementType() == typeof (DateTime))
                                {
                                    var dateString = reader.ReadElementContentAsString();
                                    value = DateTime.Parse(dateString);

                                }
                                else
                                {
                                    value = reader.ReadElementContentAs(property.PropertyType.GetElementType(),null);
                                }

                                list.Add(value);
                            }
                            else
                            {
                                var instance = Activator.CreateInstance(property.PropertyType.GetElementType());
                                var config = instance as IXmlSerializable;
                                config.ReadXml(reader);
                                list.Add(instance);
                            }

                        }
                        else
                        {
                            reader.ReadEndElement();
                        }

                    } while (reader.Depth >= depth);

                    // The list holds boxed values, so each one is converted to the element type
                    // before going into an array sized to the items read. For example, three <int>
                    // items give an int[3].
                    array = Array.CreateInstance(property.PropertyType.GetElementType(), list.Count);
                    for (var index = 0; index < list.Count; index++)
                    {
                        var variable = Convert.ChangeType(list[index], property.PropertyType.GetElementType());
                        array.SetValue(variable,index);
                    }
                }else
                {
                    array = null;
                }
            }
            
            property.SetValue(this, array, null);


            // For <A><int>1</int><int>2</int></A>, the loop stops once the reader reaches </A>,
            // one level above the items, and this step consumes that tag.
            if(reader.NodeType == XmlNodeType.EndElement)
                reader.ReadEndElement();
        }

        private string SolveUserFriendlyName(Type t)
        {
            // Enums map through their underlying type, so an item of an int-based enum is named
            // int. Types missing here, such as long, double or DateTime, throw, which makes
            // WriteXml fail for arrays of them.
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte:
                    return "byte";
                case TypeCode.Single:
                    return "float";
                case TypeCode.String:
                    return "string";
                case TypeCode.Int32:
                    return "int";
                case TypeCode.Int16:
                    return "short";
                case TypeCode.Boolean:
                    return "bool";
                case TypeCode.Char:
                    return "string";
                
                default:
                    throw new Exception("no type defined: " + t);
            }
        }

        /// <summary>
        /// Returns the default value for a type, if the instance is not a value type then null is returned, otherwise a new empty instance is returned.
        /// </summary>
        public static object GetDefault(Type type)
        {
            // For example, this gives 0 for int, false for bool, and null for string or any class.
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }
    }
}

/*
 * Walks an object graph by reflection over each object's public properties and changes it in
 * place. A null string property becomes empty, a null class property gets a new instance that is
 * then walked too, and a non-null class property other than a string or an array is descended
 * into. Arrays, enums and value-type properties are left as they are.
 */
using System;
using System.Reflection;

namespace Common.Localization.KeyValue
{
    /// <summary>
    /// Fills null properties so that readers of the package do not meet nulls.
    /// </summary>
    public class NoNullGuaranteer
    {
        public void EnsureNoNull(object package)
        {
            ReplaceRecursively(package);
        }

        private void ReplaceRecursively(object o)
        {
            var type = o.GetType();
            var props = type.GetProperties();

            foreach (var prop in props)
            {
                var value = prop.GetValue(o, null);

                if (value == null)
                {
                    // Null strings become empty, and GenerateNewID leaves empty strings without a
                    // key.
                    if (prop.PropertyType == typeof(string))
                    {
                        prop.SetValue(o, string.Empty, null);
                    }
                    else if (prop.PropertyType.IsArray)
                        continue;
                    else if (prop.PropertyType.IsEnum)
                        continue;
                    else if (prop.PropertyType.IsClass)
                    {
                        // CreateInstance needs a public parameterless constructor. Without one it
                        // throws, and properties already visited stay filled.
                        var classInstance = Activator.CreateInstance(prop.PropertyType);
                        prop.SetValue(o, classInstance, null);
                        ReplaceRecursively(classInstance);
                    }
                }
                else if (prop.PropertyType.IsClass && prop.PropertyType != typeof(string) && !prop.PropertyType.IsArray)
                {
                    ReplaceRecursively(value);
                }

            }
        }
    }
}

/*
 * Walks an object by reflection and replaces each string property, and each string element of
 * array properties, with the container's value for that string used as a key. The package is
 * changed in place, and the same instance is returned.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Common.Localization.KeyValue
{
    public class KeyValuePatcher
    {
        public KeyValuePatcher() { }

		public LocalizationPackage Patch(LocalizationUnitContainer container, LocalizationPackage package)
        {
			this.ReplaceRecursively( package, container );
            return package;
        }

		/// <summary>
		/// Replaces all keys in the shared data that exist in the containder and replaces them with the value they correspond to
		/// </summary>
		/// <param name="o">Object.</param>
		/// <param name="container">Container.</param>
		private void ReplaceRecursively(object o, LocalizationUnitContainer container) {

			Type type = o.GetType();
			var properties = type.GetProperties();
			foreach (var propertyInfo in properties)
			{
				var value = propertyInfo.GetValue(o, null);
				if (value != null) {
					if (propertyInfo.PropertyType == typeof(string)) {
						// Properties named in ReservedKeyWords keep their string. This exclusion
						// does not apply to strings inside arrays.
						if (!KeyValueTransferer.ReservedKeyWords.Contains(propertyInfo.Name))
						{
							propertyInfo.SetValue(o, container.GetValue((string)value), null);
						}
					} else if (propertyInfo.PropertyType.IsArray) {
						var array = (Array)value;
						for (int i = 0; i < array.Length; i++) {
							var item = array.GetValue(i);
							if (item is string) {
								// Array elements are replaced in place; non-string elements are
								// walked recursively instead.
								array.SetValue(container.GetValue((string)item), i);
							} else if (item != null) {
								this.ReplaceRecursively(item, container);
							}
						}
						propertyInfo.SetValue(o, array, null);
					} else  if (propertyInfo.PropertyType.IsEnum){					
						// do nothing
					} else {					
						// Any other non-null, non-enum property is walked recursively, so nested
						// objects are patched in place.
						this.ReplaceRecursively(value, container);
					}
				}
			}
		}
    }
}

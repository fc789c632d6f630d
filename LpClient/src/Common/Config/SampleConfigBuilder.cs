/*
 * Fills the null public properties of a config object with defaults, using reflection. Arrays
 * become one-element arrays and strings become empty. Other classes get a new instance that Build
 * processes in turn, so nested nulls are filled too, and the same object is returned.
 */
using System;
using IxneBex.Logging.Common;

namespace Common.Config
{
	/// <summary>
	/// This class checks the config objects for null values.
	/// If value is null, default value is set
	/// </summary>
	public class SampleConfigBuilder
	{
		protected static readonly ILogger Log = LogManager.GetCurrentClassLogger();
		
		public T Build<T>(T o)
		{
			var properties = o.GetType().GetProperties();
			foreach (var property in properties)
			{
				// Value-type properties are never null, so they are left alone. A null Nullable<T>
				// matches none of the branches below and stays null.
				if (property.GetValue(o,null) == null)
				{
					Log.Info("WARNING: "+property.Name+" of type " + property.PropertyType.Name + " not found from " + o.GetType().Name + ", creating default value for the config.");
					
					if (property.PropertyType.IsArray)
					{

						var elementType = property.PropertyType.GetElementType();
						if (elementType != null)
						{
							var defaultArray = Array.CreateInstance(elementType, 1);
							var val = Activator.CreateInstance(elementType);
							if (val.GetType().IsClass)
							{
								val = Build(val);
							}

							defaultArray.SetValue(val,0);

							property.SetValue(o, defaultArray, null);
						}
					}
					else if (property.PropertyType == typeof (string))
					{
						property.SetValue(o, string.Empty, null);
					}
					else if (property.PropertyType.IsClass)
					{
						try
						{
							var val = Activator.CreateInstance(property.PropertyType);

							val = Build(val);

							property.SetValue(o, val, null);
						}
						catch (Exception e)
						{
							Log.Error("Exception for "+property.PropertyType+", "+e);
							// The rethrow keeps the failure, for example a class with no
							// parameterless constructor, after logging which property type caused
							// it.
							throw;
						}
					}
				}
			}
			return o;
		}
	}
}

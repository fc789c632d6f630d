/*
 * A serialization binder that resolves every requested type against the currently executing
 * assembly, whatever assembly name the stream recorded.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Common
{
    public sealed class CustomizedBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            var sharedAssemblyVersion = "SharedAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
            //To handle version mismatches while replacing Server and sub server process
            assemblyName = Assembly.GetExecutingAssembly().FullName;
            // Rewrites the fixed shared assembly identity inside the type name to the running
            // assembly's full name, so type arguments inside generic names also resolve locally.
            typeName = typeName.Replace(sharedAssemblyVersion, assemblyName);
            Type typeToDeserialize = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

            return typeToDeserialize;
        }
    }
}

// Stand-in for Zenject's InjectableInfo: one value the container supplies (a constructor or method
// parameter, a field or a property), with how to set it when it is a member.
using System;

namespace Zenject
{
    public class InjectableInfo
    {
        public InjectableInfo(bool optional, string memberName, Type memberType, Action<object, object> setter, object defaultValue)
        {
            Optional = optional;
            MemberName = memberName;
            MemberType = memberType;
            Setter = setter;
            DefaultValue = defaultValue;
        }

        public bool Optional { get; private set; }
        public string MemberName { get; private set; }
        public Type MemberType { get; private set; }
        public Action<object, object> Setter { get; private set; }
        public object DefaultValue { get; private set; }
    }
}

// Stand-in for Zenject's [Inject] attribute: marks the constructor, fields, properties and methods
// that DiContainer fills.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field
                    | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
    }
}

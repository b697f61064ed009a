// Stand-in for the TypeReferences plug-in: a serializable reference to a class type, and the attribute that limits it to subclasses of a base.
using System;

namespace TypeReferences
{
    [Serializable]
    public class ClassTypeReference
    {
        public Type Type { get; set; }

        public ClassTypeReference() { }
        public ClassTypeReference(Type type) { Type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ClassExtendsAttribute : Attribute
    {
        public ClassExtendsAttribute(Type baseType) { }
    }
}

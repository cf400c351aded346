// Stand-in for the TypeReferences package: a serializable reference to a class, and the attribute that limits it to subclasses.
using System;

namespace TypeReferences
{
    [Serializable]
    public class ClassTypeReference
    {
        public ClassTypeReference(Type type) { Type = type; }

        public Type Type { get; set; }

        public static implicit operator ClassTypeReference(Type type) => new ClassTypeReference(type);
        public override string ToString() => Type != null ? Type.FullName : "(None)";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClassExtendsAttribute : Attribute
    {
        public ClassExtendsAttribute(Type baseType) { BaseType = baseType; }
        public Type BaseType { get; }
    }
}

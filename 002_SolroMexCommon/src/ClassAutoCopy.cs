/*
 * Creates a new Child and fills it with every readable and writable public property of Parent,
 * read from the given object; reference values are shared, not cloned.
 */
using System;

namespace SolroMex.Common
{
    public class ClassAutoCopy<Parent, Child> where Parent:new()
        where Child:new()
    {
        public static Child AutoCopy(Parent parent)
        {
            Child child = new Child();
            Type parentType = typeof(Parent);
            var parentinfo = parentType.GetProperties();
            foreach (var p in parentinfo)
            {
                if (p.CanRead && p.CanWrite)
                {
                    // Parent's property info is applied to the child, so Child must be Parent or
                    // derive from it.
                    p.SetValue(child, p.GetValue(parent, null), null);
                }
            }
            return child;
        }
    }
}

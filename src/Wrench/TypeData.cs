/*
 * Static wrappers forwarding subclass checks and generic-argument lookups to System.Type
 * reflection methods.
 */
using System;

namespace Wrench
{
    public static class TypeData
    {


        public static bool IsSubclassOf(Type toCheck, Type classOf)
        {
            return toCheck.IsSubclassOf(classOf);
        }

        public static Type[] GenericArguments(Type forType)
        {
            return forType.GetGenericArguments();
        }
    }


}

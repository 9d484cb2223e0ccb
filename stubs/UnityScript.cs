// Stand-in for the UnityScript and Boo runtimes that Unity's script compiler links in: Boo.Lang.Hash,
// Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.Array, UnityBuiltins and
// UnityRuntimeServices. Only the members the game's scripts call; the late-bound helpers really
// resolve and call the .NET member they name.
using System;
using System.Collections;
using System.Reflection;

namespace Boo.Lang
{
    public class Hash : Hashtable { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool ToBool(object value) => value is bool b ? b : value != null;

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            dynamic a = lhs, b = rhs;
            // Only addition and less-than are handled here, and any other operator name throws
            // NotSupportedException, whereas Boo's runtime dispatches every binary operator.
            switch (operatorName)
            {
                case "op_Addition": return lhs is string || rhs is string ? string.Concat(lhs, rhs) : a + b;
                case "op_LessThan": return a < b;
                default: throw new NotSupportedException(operatorName);
            }
        }

        public static object GetSlice(object target, string name, object[] args)
        {
            if (target is System.Array array) return array.GetValue(Convert.ToInt32(args[0]));
            return target.GetType().InvokeMember(name == string.Empty ? "Item" : name, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null, target, args);
        }

        public static object Coerce(object value, Type toType) =>
            value == null || toType.IsInstanceOfType(value) ? value : toType == typeof(string) ? value.ToString() : Convert.ChangeType(value, toType);

        public static bool EqualityOperator(object lhs, object rhs) =>
            lhs is UnityEngine.Object a && rhs is UnityEngine.Object b ? a == b : Equals(lhs, rhs);
    }
}

namespace UnityScript.Lang
{
    public class Array : ArrayList
    {
        public Array() { }
        public Array(IEnumerable items) { foreach (var item in items) Add(item); }

        public int length
        {
            get => Count;
            set { if (value < Count) RemoveRange(value, Count - value); while (Count < value) Add(null); }
        }

        public Array splice(int index, int howmany)
        {
            var removed = new Array(GetRange(index, howmany));
            RemoveRange(index, howmany);
            return removed;
        }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.Parse(value.Trim());
    }

    public static class UnityRuntimeServices
    {
        const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static object Invoke(object target, string name, object[] args, Type scriptBaseType) => target is Type type
            ? type.InvokeMember(name, BindingFlags.InvokeMethod | Public, null, null, args)
            : target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | Public, null, target, args);

        public static object GetProperty(object target, string name) =>
            target.GetType().InvokeMember(name, BindingFlags.GetProperty | Public, null, target, null);
    }
}

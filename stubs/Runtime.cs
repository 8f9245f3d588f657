// Stand-ins for the two script runtimes the game's scripts call: Boo.Lang.Runtime.RuntimeServices
// (string concatenation, setting a property by name) and UnityScript.Lang.UnityRuntimeServices
// (calling a method by name). Only the members the scripts call, by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, object right) => left + right;

        public static void SetProperty(object target, string name, object value)
        {
            var type = target.GetType();
            var property = type.GetProperty(name);
            if (property != null) property.SetValue(target, value);
            else type.GetField(name).SetValue(target, value);
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            var converted = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
            return method.Invoke(target, converted);
        }
    }
}

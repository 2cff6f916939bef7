using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit.Sdk;

namespace Game.Tests
{
    /// <summary>
    /// Before every test, the game's statics (its scripts' and its plugins') as a new process has them:
    /// each static field back to its default and its class's initializer run again, so that no test
    /// depends on what the tests before it left behind.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public unsafe class FreshGameAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            HashSet<Type> types = new HashSet<Type>();
            foreach (Type type in typeof(GameManager).Assembly.GetTypes().Concat(typeof(UICamera).Assembly.GetTypes()))
            {
                // Closed generic bases (SA_Singleton<GooglePlayManager>) hold their own statics.
                for (Type t = type; t != null && !t.ContainsGenericParameters && t.Assembly != typeof(UnityEngine.Object).Assembly && t.Assembly != typeof(object).Assembly; t = t.BaseType)
                {
                    types.Add(t);
                }
            }
            foreach (Type type in types)
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                // A readonly static cannot be set again once read (the code may hold the first value), so
                // classes with one keep theirs; their other statics start from the default.
                bool initializer = type.TypeInitializer != null && !fields.Any(f => f.IsInitOnly);
                foreach (FieldInfo field in fields.Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    field.SetValue(null, null);
                }
                if (initializer)
                {
                    // Reflection's Invoke does not run an initializer twice: call its code.
                    ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
                }
            }
        }
    }
}

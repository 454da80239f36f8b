// Stand-in for the Java VM behind JNI: a table of Java objects by handle, classes with their methods, and peer lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace JavaSide
{
    /// <summary>
    /// A Java-side method: receives the object (null for statics) and the decoded arguments
    /// (bool, int, long, double, short, or JObject for references) and returns the same kinds.
    /// </summary>
    internal delegate object JMethod(JObject self, object[] args);

    internal sealed class JObject
    {
        public IntPtr Handle;
        public JClass Class;
        public object Value;
        public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
        public Java.Lang.Object Peer;
    }

    internal sealed class JClass
    {
        public string Name;
        public JClass Super;
        public readonly HashSet<string> Interfaces = new HashSet<string>();
        public readonly Dictionary<string, JMethod> Methods = new Dictionary<string, JMethod>();
        public JObject ClassObject;
    }

    internal static class Jvm
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, JObject> objects = new Dictionary<IntPtr, JObject>();
        static readonly Dictionary<string, JClass> classes = new Dictionary<string, JClass>();
        static readonly List<string> methodIds = new List<string> { null };
        static Dictionary<string, List<Type>> managedTypes;
        static long next = 0x1000;
        internal static readonly Dictionary<string, Converter<string, Type>> Packages = new Dictionary<string, Converter<string, Type>>();

        static Jvm()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) => { lock (gate) managedTypes = null; };
            Platform.Define();
            Voice.Define();
            Relinker.Define();
        }

        /// <summary>
        /// Any unknown name creates an empty class on demand, with java/lang/Object as its
        /// superclass, where JNI's FindClass would fail with NoClassDefFoundError; each class also
        /// gets a Class object that holds it in Value.
        /// </summary>
        public static JClass Class(string name)
        {
            lock (gate)
            {
                if (classes.TryGetValue(name, out var klass))
                    return klass;
                klass = new JClass { Name = name };
                classes[name] = klass;
                if (name != "java/lang/Object")
                    klass.Super = Class("java/lang/Object");
                klass.ClassObject = new JObject { Value = klass };
                Add(klass.ClassObject);
                klass.ClassObject.Class = name == "java/lang/Class" ? klass : Class("java/lang/Class");
                return klass;
            }
        }

        public static JClass Define(string name, string super, params string[] interfaces)
        {
            var klass = Class(name);
            klass.Super = super == null ? null : Class(super);
            foreach (var i in interfaces)
                klass.Interfaces.Add(i);
            return klass;
        }

        public static void On(string klass, string key, JMethod method)
        {
            Class(klass).Methods[key] = method;
        }

        /// <summary>A static field: computed once, then the same object each time.</summary>
        public static void Static(string klass, string key, Func<JObject> value)
        {
            var cached = new Lazy<JObject>(value);
            On(klass, key, (self, args) => cached.Value);
        }

        public static JClass ClassOf(IntPtr classHandle)
        {
            return (JClass)Get(classHandle).Value;
        }

        static void Add(JObject o)
        {
            // Handles come from a counter that only grows, and the table never drops an entry, so
            // objects here are never collected as they would be in a JVM heap.
            o.Handle = new IntPtr(++next);
            objects[o.Handle] = o;
        }

        public static JObject New(string klass, object value = null)
        {
            return New(Class(klass), value);
        }

        public static JObject New(JClass klass, object value = null)
        {
            var o = new JObject { Class = klass, Value = value };
            lock (gate)
                Add(o);
            return o;
        }

        public static JObject Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                if (objects.TryGetValue(handle, out var o))
                    return o;
            }
            throw new InvalidOperationException("No Java object has handle 0x" + handle.ToString("x"));
        }

        public static IntPtr Ref(JObject o)
        {
            return o == null ? IntPtr.Zero : o.Handle;
        }

        public static JObject Str(string s)
        {
            return s == null ? null : New("java/lang/String", s);
        }

        public static string Str(JObject o)
        {
            return o == null ? null : (string)o.Value;
        }

        public static JObject List(List<JObject> items)
        {
            return New("java/util/ArrayList", items);
        }

        public static JObject Map(List<KeyValuePair<JObject, JObject>> pairs)
        {
            return New("java/util/HashMap", pairs);
        }

        public static JObject Array(string klass, JObject[] items)
        {
            return New(klass, items);
        }

        public static bool IsInstance(JObject o, JClass klass)
        {
            lock (gate)
            {
                // An interface counts only when it is named on a class in the superclass chain;
                // interfaces extended by those interfaces are not followed, unlike Java's
                // instanceof.
                for (var c = o.Class; c != null; c = c.Super)
                    if (c == klass || c.Interfaces.Contains(klass.Name))
                        return true;
            }
            return false;
        }

        public static string FieldName(string key)
        {
            return key.Substring(0, key.IndexOf('.'));
        }

        /// <summary>
        /// Only boolean, int, long and double fields get Java's zero default here; any other unset
        /// field, including short, char and float, gives null, while Java gives zero.
        /// </summary>
        public static object GetField(JObject o, string key)
        {
            if (o.Fields.TryGetValue(FieldName(key), out var value))
                return value;
            switch (key[key.IndexOf('.') + 1])
            {
                case 'Z': return false;
                case 'I': return 0;
                case 'J': return 0L;
                case 'D': return 0d;
                default: return null;
            }
        }

        /// <summary>Runs a Java method: on the object's class and its superclasses, or on a class for statics.</summary>
        public static object Call(JObject self, JClass klass, string key, object[] args)
        {
            for (var c = self != null ? self.Class : klass; c != null; c = c.Super)
                if (c.Methods.TryGetValue(key, out var method))
                    return method(self, args);
            if (self != null && self.Peer != null)
                return Callback(self, key, args);
            throw Throw("java/lang/NoSuchMethodError", (self != null ? self.Class : klass).Name + "." + key);
        }

        public static void Construct(JObject self, JClass klass, string signature, object[] args)
        {
            // A constructor with no registered body does nothing here instead of failing.
            if (klass.Methods.TryGetValue("<init>." + signature, out var init))
                init(self, args);
        }

        /// <summary>
        /// Each lookup appends a new id, even for a key already seen, and never checks that the
        /// method exists; JNI's GetMethodID fails with NoSuchMethodError for a missing method,
        /// while here that error comes only when the call is made.
        /// </summary>
        public static IntPtr MethodId(string key)
        {
            lock (gate)
            {
                methodIds.Add(key);
                return new IntPtr(methodIds.Count - 1);
            }
        }

        public static unsafe object CallById(IntPtr handle, IntPtr method, JniArgumentValue* args)
        {
            string key;
            lock (gate)
                key = methodIds[(int)method];
            return Call(Get(handle), null, key, Decode(key, args));
        }

        static IEnumerable<char> ParameterKinds(string key)
        {
            int open = key.IndexOf('(');
            if (open < 0)
                yield break;
            for (int n = open + 1; key[n] != ')'; n++)
            {
                char kind = key[n];
                while (key[n] == '[')
                    n++;
                if (key[n] == 'L')
                    n = key.IndexOf(';', n);
                yield return kind == '[' ? 'L' : kind;
            }
        }

        public static unsafe object[] Decode(string key, JniArgumentValue* args)
        {
            var values = new List<object>();
            int n = 0;
            foreach (var kind in ParameterKinds(key))
            {
                var a = args[n++];
                switch (kind)
                {
                    case 'Z': values.Add(a.z); break;
                    case 'I': values.Add(a.i); break;
                    case 'J': values.Add(a.j); break;
                    case 'D': values.Add(a.d); break;
                    default: values.Add(Get(a.l)); break;
                }
            }
            return values.ToArray();
        }

        /// <summary>Throws a Java exception of the given class into the managed caller.</summary>
        public static Exception Throw(string klass, string message)
        {
            var e = New(klass);
            e.Fields["message"] = Str(message);
            return Throw(e);
        }

        public static Exception Throw(JObject e)
        {
            var peer = (Java.Lang.Throwable)Peer(e, typeof(Java.Lang.Throwable));
            // Builds a managed exception for the caller to throw, rather than leaving a pending
            // Java exception as JNI does.
            return new JavaException(peer, e.Class.Name.Replace('/', '.') + ": " + Str(GetField(e, "message.Ljava/lang/String;") as JObject));
        }

        // Peers: managed objects bound to Java objects.

        public static void Bind(IntPtr handle, Java.Lang.Object peer)
        {
            var o = Get(handle);
            lock (gate)
            {
                if (o.Peer == null)
                    o.Peer = peer;
                // The peer's registered interfaces are added to the whole Java class, so every
                // instance of that class then passes IsInstance for them, whereas a Java class's
                // interfaces are fixed when it is defined.
                foreach (var i in peer.GetType().GetInterfaces())
                {
                    var register = i.GetCustomAttribute<RegisterAttribute>(false);
                    if (register != null)
                        o.Class.Interfaces.Add(register.Name);
                }
            }
        }

        /// <summary>The Java class for a managed type: its own registered class, or a new subclass of the given one.</summary>
        public static JClass ClassFor(Type type, JClass declared)
        {
            var register = type.GetCustomAttribute<RegisterAttribute>(false);
            if (register != null)
                return Class(register.Name);
            var name = "mono/" + type.FullName.Replace('.', '/').Replace('+', '_');
            lock (gate)
            {
                if (!classes.ContainsKey(name))
                    Define(name, declared.Name);
            }
            return Class(name);
        }

        public static object Peer(JObject o, Type target)
        {
            if (o == null)
                return null;
            if (o.Peer != null && target.IsInstanceOfType(o.Peer))
                return o.Peer;
            var type = PeerType(o, target);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (ctor == null)
                throw new InvalidCastException("No peer type for Java class " + o.Class.Name + " as " + target);
            var peer = (Java.Lang.Object)ctor.Invoke(new object[] { o.Handle, JniHandleOwnership.DoNotTransfer });
            return peer;
        }

        static Type PeerType(JObject o, Type target)
        {
            for (var c = o.Class; c != null; c = c.Super)
            {
                int slash = c.Name.LastIndexOf('/');
                var registered = slash > 0 && Packages.TryGetValue(c.Name.Substring(0, slash), out var lookup) ? lookup(c.Name) : null;
                if (registered != null && target.IsAssignableFrom(registered))
                    return Concrete(registered);
                var found = ManagedTypes(c.Name).FirstOrDefault(t => target.IsAssignableFrom(t));
                if (found != null)
                    return Concrete(found);
            }
            return Concrete(target);
        }

        static Type Concrete(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface)
                return type;
            string invoker = null;
            if (type.IsInterface)
                invoker = type.GetCustomAttribute<RegisterAttribute>(false)?.Connector?.Replace('/', '+');
            if (string.IsNullOrEmpty(invoker))
                invoker = type.FullName + "Invoker";
            return type.Assembly.GetType(invoker) ?? type;
        }

        static IEnumerable<Type> ManagedTypes(string javaName)
        {
            Dictionary<string, List<Type>> map;
            lock (gate)
            {
                if (managedTypes == null)
                {
                    map = new Dictionary<string, List<Type>>();
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (assembly.IsDynamic)
                            continue;
                        Type[] types;
                        try
                        {
                            types = assembly.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            types = e.Types.Where(t => t != null).ToArray();
                        }
                        foreach (var t in types)
                        {
                            var register = t.GetCustomAttribute<RegisterAttribute>(false);
                            if (register == null || !typeof(IJavaObject).IsAssignableFrom(t))
                                continue;
                            if (!map.TryGetValue(register.Name, out var list))
                                map[register.Name] = list = new List<Type>();
                            list.Add(t);
                        }
                    }
                    foreach (var list in map.Values)
                        list.Sort((a, b) => a.Name.EndsWith("Invoker").CompareTo(b.Name.EndsWith("Invoker")));
                    managedTypes = map;
                }
                map = managedTypes;
            }
            return map.TryGetValue(javaName, out var types2) ? types2 : Enumerable.Empty<Type>();
        }

        // Values crossing between the Java side and managed code.

        public static object ToManaged(JObject o, Type type)
        {
            if (o == null)
                return null;
            if (type == typeof(string))
                return Str(o);
            return Peer(o, type);
        }

        public static JObject ToJava(object value)
        {
            if (value == null)
                return null;
            if (value is string s)
                return Str(s);
            return Get(((IJavaObject)value).Handle);
        }

        /// <summary>
        /// Calls a managed peer's implementation of a Java interface method (a listener), found by
        /// the name and signature in its Register attribute.
        /// </summary>
        public static object Callback(JObject target, string key, params object[] args)
        {
            var peer = target.Peer;
            int dot = key.IndexOf('.');
            string name = key.Substring(0, dot), signature = key.Substring(dot + 1);
            foreach (var i in peer.GetType().GetInterfaces())
            {
                foreach (var m in i.GetMethods())
                {
                    var register = m.GetCustomAttribute<RegisterAttribute>(false);
                    if (register == null || register.Name != name || register.Signature != signature)
                        continue;
                    var parameters = m.GetParameters();
                    var values = new object[parameters.Length];
                    for (int n = 0; n < values.Length; n++)
                        values[n] = args[n] is JObject j ? ToManagedArgument(j, parameters[n].ParameterType) : args[n];
                    try
                    {
                        return m.Invoke(peer, values);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException;
                    }
                }
            }
            throw Throw("java/lang/AbstractMethodError", target.Class.Name + "." + key);
        }

        static object ToManagedArgument(JObject o, Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
            {
                var element = type.GetGenericArguments()[0];
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in (List<JObject>)o.Value)
                    list.Add(ToManaged(item, element));
                return list;
            }
            return ToManaged(o, type);
        }
    }
}

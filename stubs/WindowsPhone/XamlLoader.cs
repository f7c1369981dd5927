// Stand-in for Silverlight's XAML parser: builds the app's embedded XAML onto its component.
// What exists only for drawing (Margin, Style, theme resources, Grid rows, SystemTray) is passed over.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The class named by x:Class of the XAML at this path in the assembly; null where there is none.
        internal static Type ClassOf(Assembly assembly, string path)
        {
            XElement root = Read(assembly, path);
            return root == null ? null : assembly.GetType(root.Attribute(X + "Class").Value);
        }

        // resourceLocator: "/Assembly;component/Path.xaml".
        internal static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString.Split(";component/")[1];
            var names = component is FrameworkElement root ? root.Names : new Dictionary<string, object>();
            Build(component, Read(component.GetType().Assembly, path), component, names);
        }

        private static XElement Read(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path))
                return stream == null ? null : XDocument.Load(stream).Root;
        }

        private static void Build(object target, XElement element, object component, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            // An attribute that matches no event, attached setter or writable property is ignored,
            // where Silverlight's parser throws a XamlParseException.
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                // Markup extensions such as {StaticResource ...} are dropped; Silverlight's parser
                // evaluates them.
                if (attribute.IsNamespaceDeclaration || value.StartsWith("{"))
                    continue;
                if (attribute.Name == X + "Name")
                {
                    names[value] = target;
                    if (target is FrameworkElement named)
                        named.Name = value;
                }
                else if (name.Contains('.'))
                {
                    // An attached property such as Canvas.Left: set where its owner has a setter.
                    string[] parts = name.Split('.');
                    XNamespace xmlns = attribute.Name.Namespace == XNamespace.None ? element.GetDefaultNamespace() : attribute.Name.Namespace;
                    MethodInfo setter = Find(xmlns, parts[0], component)?.GetMethod("Set" + parts[1]);
                    setter?.Invoke(null, new[] { target, Parse(value, setter.GetParameters()[1].ParameterType) });
                }
                else if (type.GetEvent(name) is EventInfo handled)
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, value));
                else if (type.GetProperty(name) is PropertyInfo property && property.CanWrite)
                    property.SetValue(target, Parse(value, property.PropertyType));
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 2)
                {
                    // A property element such as Image.RenderTransform.
                    PropertyInfo property = type.GetProperty(parts[1]);
                    if (property != null)
                        foreach (XElement value in child.Elements())
                            Put(target, property, Create(value, component, names));
                }
                else
                    Put(target, type.GetProperty("Children") ?? type.GetProperty("Buttons") ?? type.GetProperty("Content"), Create(child, component, names));
            }
        }

        private static object Create(XElement element, object component, Dictionary<string, object> names)
        {
            Type type = Find(element.Name.Namespace, element.Name.LocalName, component)
                ?? throw new InvalidOperationException("Unknown XAML element " + element.Name.LocalName);
            object target = Activator.CreateInstance(type);
            Build(target, element, component, names);
            return target;
        }

        private static void Put(object target, PropertyInfo property, object value)
        {
            if (property.GetValue(target) is IList list)
                list.Add(value);
            else
                property.SetValue(target, value);
        }

        // The type a XAML name stands for: a "clr-namespace:" names its namespace; the default
        // namespace holds the controls, media and System.Windows types.
        private static Type Find(XNamespace xmlns, string name, object component)
        {
            string uri = xmlns.NamespaceName;
            string[] spaces = uri.StartsWith("clr-namespace:")
                ? new[] { uri.Substring(14).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows.Media", "System.Windows" };
            return spaces.Select(space => typeof(XamlLoader).Assembly.GetType(space + "." + name) ?? component.GetType().Assembly.GetType(space + "." + name))
                .FirstOrDefault(found => found != null);
        }

        private static object Parse(string value, Type type)
        {
            if (type == typeof(Uri))
                return new Uri(value, UriKind.RelativeOrAbsolute);
            return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

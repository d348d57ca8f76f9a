// Stand-in for Silverlight's XAML reader: builds the stand-in's objects from a XAML file embedded in the app.
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
	internal static class Xaml
	{
		static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
		static readonly string[] Presentation = { "System.Windows", "System.Windows.Controls", "System.Windows.Media", "System.Windows.Media.Animation" };
		static readonly Assembly App = typeof(Xaml).Assembly;

		static XElement Read(string file)
		{
			using var stream = App.GetManifestResourceStream(file) ?? throw new FileNotFoundException("No XAML file " + file);
			return XElement.Load(stream);
		}

		// Creates the x:Class of a XAML file, whose constructor loads the rest.
		internal static object Create(string file) => Activator.CreateInstance(App.GetType(Read(file).Attribute(X + "Class").Value));

		internal static void Load(object component, Uri uri) => Fill(component, Read(uri.OriginalString.Split("component/")[1]), component);

		// Sets properties, hooks events to the root's methods and adds children; what the stand-in lacks is skipped.
		static void Fill(object o, XElement element, object root)
		{
			var type = o.GetType();
			foreach (var a in element.Attributes())
				if (a.Name == X + "Name")
					((FrameworkElement)root).Names[a.Value] = o;
				else if (type.GetEvent(a.Name.LocalName) is EventInfo e)
					e.AddEventHandler(o, Delegate.CreateDelegate(e.EventHandlerType, root, a.Value));
				else if (type.GetProperty(a.Name.LocalName) is PropertyInfo p)
					p.SetValue(o, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(a.Value));
			foreach (var c in element.Elements())
			{
				var parts = c.Name.LocalName.Split('.');
				var property = type.GetProperty(parts.Length > 1 ? parts[1] : type.GetCustomAttribute<ContentPropertyAttribute>()?.Name ?? "");
				if (property == null)
					continue;
				foreach (var v in parts.Length > 1 ? c.Elements() : new[] { c })
					if (New(v, root) is object child)
						if (property.GetValue(o) is IList list)
							list.Add(child);
						else
							property.SetValue(o, child);
			}
		}

		static object New(XElement element, object root)
		{
			var ns = element.Name.NamespaceName;
			var type = (ns.StartsWith("clr-namespace:") ? new[] { ns[14..].Split(';')[0] } : Presentation)
				.Select(n => App.GetType(n + "." + element.Name.LocalName)).FirstOrDefault(t => t != null);
			// An element whose type isn't found is dropped with all its children, where
			// Silverlight's XAML parser throws a XamlParseException.
			if (type == null)
				return null;
			var o = Activator.CreateInstance(type);
			Fill(o, element, root);
			return o;
		}
	}
}

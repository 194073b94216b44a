// Stand-in for the Silverlight 1.1 plug-in (not to be had): the types the client uses, and a host that
// loads a page, raises Loaded, then clicks each named element, printing every TextBlock's Text after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace System.Windows
{
    public class DependencyProperty { }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        /// <summary>
        /// Values are only stored and nothing reads them, so setting Canvas.TopProperty moves
        /// nothing here, unlike Silverlight, which positions elements by it.
        /// </summary>
        public void SetValue(DependencyProperty property, object value) => values[property] = value;
    }

    public class FrameworkElement : DependencyObject
    {
        string name;

        public double Height { get; set; }

        public event EventHandler Loaded;

        public event MouseEventHandler MouseLeftButtonDown;

        public FrameworkElement FindName(string name) => Tree().FirstOrDefault(e => e.name == name);

        IEnumerable<FrameworkElement> Tree() => new[] { this }.Concat((this as Canvas)?.Children.SelectMany(c => c.Tree()) ?? new FrameworkElement[0]);

        public static void Main(string[] args)
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var xaml = XElement.Load(args[0]);
            var xClass = xaml.Attribute(x + "Class").Value.Split(new[] { ";assembly=" }, 0);
            FrameworkElement Build(XElement source, Type type)
            {
                var element = (FrameworkElement)Activator.CreateInstance(type);
                // Only x:Name and, on a TextBlock, Text are taken from the markup, and other
                // attributes, event handlers among them, are ignored, while Silverlight's loader
                // applies them.
                element.name = (string)source.Attribute(x + "Name");
                if (element is TextBlock text) text.Text = (string)source.Attribute("Text");
                (element as Canvas)?.Children.AddRange(source.Elements().Select(e => Build(e, Type.GetType("System.Windows.Controls." + e.Name.LocalName))));
                return element;
            }
            var page = Build(xaml, Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(args[0]), xClass[1])).GetType(xClass[0]));
            page.Loaded += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), page, xaml.Attribute("Loaded").Value);
            page.Loaded(page, EventArgs.Empty);
            foreach (var name in args.Skip(1))
            {
                var element = page.FindName(name);
                element.MouseLeftButtonDown(element, new MouseEventArgs());
                Console.WriteLine($"[{name}]\n" + string.Join("\n", page.Tree().OfType<TextBlock>().Select(t => t.Text)));
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class Canvas : FrameworkElement
    {
        public static readonly DependencyProperty TopProperty = new DependencyProperty();

        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseEventArgs : EventArgs { }
}

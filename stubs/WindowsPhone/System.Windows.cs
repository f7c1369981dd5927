// Stand-in for Silverlight's System.Windows runtime on the phone: the members the app and its XAML use.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Resources;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // The first frame created is the application's frame, as on the phone.
        internal PhoneApplicationFrame Frame { get; set; }

        // The folder the app's content files are copied to.
        internal string Folder => Path.GetDirectoryName(GetType().Assembly.Location);

        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Path.Combine(Current.Folder, uriResource.OriginalString.TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(new MemoryStream(File.ReadAllBytes(path))) : null;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        // Raises UnhandledException; true where a handler marked the error handled.
        internal bool Handle(Exception error)
        {
            var e = new ApplicationUnhandledExceptionEventArgs(error);
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception error)
        {
            ExceptionObject = error;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public static class MessageBox
    {
        // There is no dialog: the text goes to the phone's screen.
        public static void Show(string messageBoxText)
        {
            // Returns nothing and does not wait. Silverlight's MessageBox.Show blocks until the
            // box is dismissed and returns a MessageBoxResult.
            Console.WriteLine(messageBoxText);
        }
    }

    public class DependencyObject
    {
    }

    public class UIElement : DependencyObject
    {
        // Canvas.Left and Canvas.Top, where they are set.
        internal double? CanvasLeft, CanvasTop;

        /// <summary>
        /// Silverlight types RenderTransform as Transform; here only a ScaleTransform fits.
        /// </summary>
        public ScaleTransform RenderTransform { get; set; }

        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

        internal void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            ManipulationDelta?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        // The x:Name entries of the XAML loaded onto this element.
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public object FindName(string name)
        {
            // Only the element that XAML was loaded onto holds names, so FindName on any other
            // element gives null. In Silverlight, any element finds names in its whole XAML
            // namescope.
            return Names.TryGetValue(name, out object found) ? found : null;
        }
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        internal StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; }
    }
}

namespace System.Windows.Input
{
    public class ManipulationDeltaEventArgs : EventArgs
    {
        internal ManipulationDeltaEventArgs(Point scale, Point translation)
        {
            DeltaManipulation = new ManipulationDelta { Scale = scale, Translation = translation };
        }

        public ManipulationDelta DeltaManipulation { get; }
    }

    public class ManipulationDelta
    {
        public Point Scale { get; internal set; }

        public Point Translation { get; internal set; }
    }
}

// Stand-in for Silverlight's controls and media types: the members the app and its XAML use. Nothing is drawn.
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public IList<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static double GetLeft(UIElement element)
        {
            return element.CanvasLeft ?? 0;
        }

        public static void SetLeft(UIElement element, double length)
        {
            element.CanvasLeft = length;
        }

        public static double GetTop(UIElement element)
        {
            return element.CanvasTop ?? 0;
        }

        public static void SetTop(UIElement element, double length)
        {
            element.CanvasTop = length;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Image : FrameworkElement
    {
        /// <summary>
        /// Silverlight types Source as ImageSource; here it is a BitmapImage.
        /// </summary>
        public BitmapImage Source { get; set; }
    }

    public class Page : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}

namespace System.Windows.Media
{
    public class ScaleTransform : DependencyObject
    {
        public double ScaleX { get; set; } = 1;

        public double ScaleY { get; set; } = 1;

        public double CenterX { get; set; }

        public double CenterY { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        /// <summary>
        /// Only keeps the URI. Silverlight's BitmapImage also decodes the picture, and its
        /// UriSource can be set.
        /// </summary>
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; }
    }
}

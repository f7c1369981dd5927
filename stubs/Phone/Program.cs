// Stand-in for the phone: starts the app on the page its manifest names, then takes one typed
// gesture a line and prints the screen after each. There is no renderer: the screen is text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    public static class Program
    {
        private const string Commands = @"commands:
  tap                   press the page's Button
  appbar N              press the application bar's N-th button (from 1)
  pinch SX SY           a pinch with scale (SX,SY)
  drag DX DY            a drag by (DX,DY)
  rotate ORIENTATION    PortraitUp, PortraitDown, LandscapeLeft or LandscapeRight
  go URI                navigate the app's frame (go /Metro3.xaml)
  back                  the Back key";

        public static int Main()
        {
            return Run(new MetroOfBeijing.App(), Console.In);
        }

        // Runs the app until the end of input or until Back closes it; 1 where an error is left unhandled.
        public static int Run(Application app, TextReader input)
        {
            // The phone formats numbers in the device's culture; here the invariant culture fixes
            // '.' as the decimal point, both for the typed gesture numbers and for the printed
            // screen.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string manifest = Path.Combine(app.Folder, "Properties", "WMAppManifest.xml");
            string first = XDocument.Load(manifest).Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;
            PhoneApplicationFrame frame = app.Frame;
            if (!Dispatch(app, () => { PhoneApplicationService.Current.Launch(); frame.Navigate(new Uri("/" + first, UriKind.Relative)); }))
                return 1;
            for (string line; (line = input.ReadLine()) != null;)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "back" && !frame.CanGoBack)
                    break;
                Action gesture = Gesture(words, frame);
                if (gesture == null)
                    Console.WriteLine(Commands);
                else if (!Dispatch(app, gesture))
                    return 1;
            }
            PhoneApplicationService.Current.Close();
            return 0;
        }

        // Runs what the phone does for the app and prints the screen; an error thrown from the app
        // goes to Application.UnhandledException, and where no handler marks it handled, the app ends.
        private static bool Dispatch(Application app, Action action)
        {
            try
            {
                action();
            }
            catch (Exception error)
            {
                if (!app.Handle(error))
                {
                    Console.WriteLine("Unhandled exception: " + error.GetType().Name + ": " + error.Message);
                    return false;
                }
            }
            PrintScreen(app);
            return true;
        }

        private static Action Gesture(string[] words, PhoneApplicationFrame frame)
        {
            var page = (PhoneApplicationPage)frame.Content;
            double x = 0, y = 0;
            bool pair = words.Length == 3 && double.TryParse(words[1], out x) && double.TryParse(words[2], out y);
            switch (words[0])
            {
                case "tap":
                    // A real tap presses whatever lies under the finger; here "tap" presses the
                    // first Button in the page's tree, and does nothing where there is none.
                    Button button = Walk(page, 0).Select(e => e.Element).OfType<Button>().FirstOrDefault();
                    return () => button?.OnClick();
                case "appbar" when words.Length == 2 && int.TryParse(words[1], out int n) && n >= 1 && n <= (page.ApplicationBar?.Buttons.Count ?? 0):
                    return ((ApplicationBarIconButton)page.ApplicationBar.Buttons[n - 1]).OnClick;
                case "pinch" when pair:
                    // For one gesture the phone raises ManipulationStarted, then a run of
                    // ManipulationDelta events, then ManipulationCompleted. Here a single
                    // ManipulationDelta carries the whole scale or translation, and no Started or
                    // Completed event is raised.
                    return () => page.OnManipulationDelta(new ManipulationDeltaEventArgs(new Point(x, y), new Point(0, 0)));
                case "drag" when pair:
                    return () => page.OnManipulationDelta(new ManipulationDeltaEventArgs(new Point(0, 0), new Point(x, y)));
                case "rotate" when words.Length == 2 && Enum.TryParse(words[1], out PageOrientation orientation):
                    return () => page.Rotate(orientation);
                case "go" when words.Length == 2:
                    return () => frame.Navigate(new Uri(words[1], UriKind.RelativeOrAbsolute));
                case "back":
                    return frame.GoBack;
                default:
                    return null;
            }
        }

        private static IEnumerable<(UIElement Element, int Depth)> Walk(UIElement element, int depth)
        {
            yield return (element, depth);
            IEnumerable<UIElement> children = element is Panel panel ? panel.Children
                : element is ContentControl control && control.Content is UIElement content ? new[] { content } : new UIElement[0];
            foreach (UIElement child in children)
                foreach (var inner in Walk(child, depth + 1))
                    yield return inner;
        }

        private static void PrintScreen(Application app)
        {
            if (!(app.RootVisual is PhoneApplicationFrame frame) || !(frame.Content is PhoneApplicationPage page))
                return;
            Console.WriteLine("== " + page.GetType().Name + " (" + page.Orientation + ")");
            foreach (var (element, depth) in Walk(page, 0).Skip(1))
            {
                string line = new string(' ', 2 * depth) + element.GetType().Name;
                if (element is FrameworkElement named && named.Name != null)
                    line += " " + named.Name;
                if (element.CanvasLeft != null || element.CanvasTop != null)
                    line += " left=" + Canvas.GetLeft(element) + " top=" + Canvas.GetTop(element);
                if (element is FrameworkElement sized && !double.IsNaN(sized.Width))
                    line += " width=" + sized.Width + " height=" + sized.Height;
                if (element.RenderTransform != null)
                    line += " scale=" + element.RenderTransform.ScaleX + "," + element.RenderTransform.ScaleY
                        + " centre=" + element.RenderTransform.CenterX + "," + element.RenderTransform.CenterY;
                if (element is Image image)
                    line += " source=" + image.Source?.UriSource;
                if (element is TextBlock text)
                    line += " text=\"" + text.Text + "\"";
                Console.WriteLine(line);
            }
            int number = 0;
            foreach (ApplicationBarIconButton button in page.ApplicationBar?.Buttons ?? new ApplicationBarIconButton[0])
                Console.WriteLine("  appbar " + ++number + ": " + button.Text + " " + button.IconUri);
        }
    }
}

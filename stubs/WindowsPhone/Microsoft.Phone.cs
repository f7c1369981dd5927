// Stand-in for the phone's Microsoft.Phone assembly: the frame, the page, the application bar and
// the application's life, with the members the app and its XAML use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<Page> backStack = new Stack<Page>();

        public PhoneApplicationFrame()
        {
            if (Application.Current.Frame == null)
                Application.Current.Frame = this;
        }

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        internal bool CanGoBack => backStack.Count > 0;

        // Opens the page whose XAML the URI names, as "/Page.xaml?key=value"; an error that no
        // NavigationFailed handler marks handled is thrown on.
        internal void Navigate(Uri source)
        {
            // Navigation here is finished when this call returns. On the phone,
            // NavigationService.Navigate returns at once, and the page is created and shown later.
            string[] parts = source.OriginalString.Split('?', 2);
            Type type = XamlLoader.ClassOf(Application.Current.GetType().Assembly, parts[0].TrimStart('/'));
            if (type == null)
            {
                var failed = new NavigationFailedEventArgs(new InvalidOperationException("No page at " + source));
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled)
                    throw failed.Exception;
                return;
            }
            var page = (Page)Activator.CreateInstance(type);
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext(parts.Length > 1 ? parts[1] : string.Empty);
            if (Content is Page current)
                backStack.Push(current);
            Show(page);
        }

        internal void GoBack()
        {
            Show(backStack.Pop());
        }

        private void Show(Page page)
        {
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs());
            page.OnNavigatedTo(new NavigationEventArgs());
        }
    }

    public class PhoneApplicationPage : Page
    {
        public PageOrientation Orientation { get; set; }

        public SupportedPageOrientation SupportedOrientations { get; set; }

        public Microsoft.Phone.Shell.ApplicationBar ApplicationBar { get; set; }

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        // The phone turns the page only to an orientation it supports.
        internal void Rotate(PageOrientation orientation)
        {
            if (((int)orientation & (int)SupportedOrientations) == 0)
                return;
            Orientation = orientation;
            OrientationChanged?.Invoke(this, new OrientationChangedEventArgs(orientation));
        }
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        internal OrientationChangedEventArgs(PageOrientation orientation)
        {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; }
    }

    // Each orientation carries the bit of its family (Portrait 1, Landscape 2), as SupportedPageOrientation does.
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = Portrait | 4,
        PortraitDown = Portrait | 8,
        LandscapeLeft = Landscape | 16,
        LandscapeRight = Landscape | 32,
    }

    public enum SupportedPageOrientation
    {
        Portrait = 1,
        Landscape = 2,
        PortraitOrLandscape = Portrait | Landscape,
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        /// <summary>
        /// Only stored here. On the phone, Disabled stops the screen from locking while the user is
        /// idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

#pragma warning disable CS0067 // the phone here never sends the app to the background
        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore CS0067

        internal void Launch()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled,
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public Uri IconUri { get; set; }

        public string Text { get; set; }

        public event EventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}

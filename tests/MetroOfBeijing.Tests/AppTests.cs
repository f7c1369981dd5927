using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

namespace MetroOfBeijing.Tests
{
    // Each test starts the app through the phone's own start code with typed commands, then looks
    // at the page on Application.Current.RootVisual.
    public class AppTests
    {
        private string screen;

        private int Run(string commands, App app = null)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return Phone.Program.Run(app ?? new App(), new StringReader(commands));
            }
            finally
            {
                Console.SetOut(console);
                screen = output.ToString();
            }
        }

        private static PhoneApplicationPage Page => (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;

        [Fact]
        public void StartsOnMainPage_AndTapOpensThePictureItNames()
        {
            var app = new App();
            Assert.Equal(0, Run("", app));
            Assert.Same(app.RootFrame, Application.Current.RootVisual);
            Assert.IsType<MainPage>(Page);

            Run("tap\n");
            Assert.IsType<ShowLandscapePage>(Page);
            Assert.Equal("Images/1.jpg", ((Image)Page.FindName("image1")).Source.UriSource.OriginalString);
        }
    }
}

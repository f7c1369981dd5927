/*
 * Tests of the MetroOfBeijing app. Each test builds an App, feeds Phone.Program.Run a script of
 * gesture lines, and then checks the result: the page left on Application.Current.RootVisual, its
 * image layout, a saved file or the printed screen. Run swaps Console.Out for a StringWriter, so
 * the screen text lands in the screen field. Application.Current is static and set by the newest
 * App, so every check reads the page of the latest run. Handlers must be attached to that app
 * before its Run.
 */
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
        /// <summary>
        /// Everything printed during the last Run, error lines included, kept for assertions on the
        /// text.
        /// </summary>
        private string screen;

        /// <summary>
        /// Without an app argument, a fresh App is built. The result is Run's exit code: 0 where
        /// input ended or Back closed the app, 1 where an error was left unhandled.
        /// </summary>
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
                // Done in finally, so the console is restored and the output captured even when
                // Run throws; otherwise later tests would write into a dead StringWriter.
                Console.SetOut(console);
                screen = output.ToString();
            }
        }

        /// <summary>
        /// The casts throw InvalidCastException where RootVisual is not a frame or the frame holds
        /// no phone page.
        /// </summary>
        private static PhoneApplicationPage Page => (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;

        /// <summary>
        /// Compares the six numbers as one array, so a failure shows every value at once.
        /// </summary>
        private static void AssertImage(double left, double top, double width, double height, double centreX, double centreY)
        {
            var image = (Image)Page.FindName("image1");
            var scale = (ScaleTransform)Page.FindName("imageScale");
            Assert.Equal(new[] { left, top, width, height, centreX, centreY },
                new[] { Canvas.GetLeft(image), Canvas.GetTop(image), image.Width, image.Height, scale.CenterX, scale.CenterY });
        }

        [Fact]
        public void StartsOnMainPage_AndTapOpensThePictureItNames()
        {
            var app = new App();
            // With empty input, Run launches, opens the manifest's start page, meets end of input
            // at once, closes the app and returns 0.
            Assert.Equal(0, Run("", app));
            Assert.Same(app.RootFrame, Application.Current.RootVisual);
            Assert.IsType<MainPage>(Page);

            // A second Run builds a new App, so Page now reads that app's frame.
            Run("tap\n");
            Assert.IsType<ShowLandscapePage>(Page);
            Assert.Equal("Images/1.jpg", ((Image)Page.FindName("image1")).Source.UriSource.OriginalString);
        }

        [Fact]
        public void Pinch_ScalesBothAxesByTheSmallerFactor_AndANegativeFactorChangesNothing()
        {
            Run("tap\npinch 1.2 1.1\n");
            var scale = (ScaleTransform)Page.FindName("imageScale");
            Assert.Equal(new[] { 1.1, 1.1 }, new[] { scale.ScaleX, scale.ScaleY });

            // Trace: 0.5 0.8 gives 0.5 on both axes. The two pinches with a negative factor then
            // leave 0.5 in place.
            Run("tap\npinch 0.5 0.8\npinch -1 2\npinch 2 -1\n");
            scale = (ScaleTransform)Page.FindName("imageScale");
            Assert.Equal(new[] { 0.5, 0.5 }, new[] { scale.ScaleX, scale.ScaleY });
        }

        [Fact]
        public void Drag_MovesTheImageByTheTranslation()
        {
            // From the portrait layout at left 0, top 160 (as restored further on), a drag of 10,
            // -20 gives left 10, top 140. Size and centre stay the same.
            Run("tap\ndrag 10 -20\n");
            AssertImage(10, 140, 480, 360, 240, 400);
        }

        [Fact]
        public void Rotate_LaysOutLandscape_RestoresOnPortraitUp_AndIgnoresPortraitDown()
        {
            Run("tap\nrotate LandscapeLeft\n");
            AssertImage(100, 0, 442, 550, 400, 240);

            Run("tap\nrotate LandscapeRight\nrotate PortraitDown\n");
            // After PortraitDown the layout stays the landscape one set by LandscapeRight.
            AssertImage(100, 0, 442, 550, 400, 240);

            Run("tap\nrotate LandscapeLeft\nrotate PortraitUp\n");
            AssertImage(0, 160, 480, 360, 240, 400);
        }

        [Fact]
        public void SaveButton_WritesThePictureToTheMediaLibrary()
        {
            string saved = Path.Combine("SavedPictures", "picName.jpg");
            // Removes a file left by an earlier run, so the comparison below can only pass on this
            // run's save.
            if (File.Exists(saved))
                File.Delete(saved);

            Run("tap\nappbar 1\n");
            // The stub MediaLibrary writes relative to the current directory, and this file is the
            // picture the tap opened, as checked in the first test.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Images", "1.jpg")), File.ReadAllBytes(saved));
            Assert.Contains("保存成功", screen);
        }

        [Fact]
        public void PictureUriAbsent_OpensThePageWithAnEmptyImage()
        {
            // Without a query the page still opens; its image's source is an empty URI.
            Assert.Equal(0, Run("go /ShowLandscapePage.xaml\n"));
            Assert.Equal("", ((Image)Page.FindName("image1")).Source.UriSource.OriginalString);
        }

        [Fact]
        public void MetroPage_OpensByItsUri_BackReturns_AndBackOnTheFirstPageCloses()
        {
            Run("go /Metro7.xaml\n");
            Assert.IsType<Metro7>(Page);
            Assert.IsType<TextBlock>(Page.FindName("introTextBlock"));

            Run("go /Metro7.xaml\nback\n");
            Assert.IsType<MainPage>(Page);

            var app = new App();
            bool closed = false;
            PhoneApplicationService.Current.Closing += (sender, e) => closed = true;
            // "back" with an empty back stack breaks out of Run, which raises Closing and returns
            // 0. The "go" line after it is never read, so MainPage stays.
            Assert.Equal(0, Run("back\ngo /Metro7.xaml\n", app));
            Assert.True(closed);
            Assert.IsType<MainPage>(Page);
        }

        [Fact]
        public void FailedNavigation_ReachesUnhandledException_AndEndsTheApp()
        {
            var app = new App();
            Exception failed = null, unhandled = null;
            app.RootFrame.NavigationFailed += (sender, e) => failed = e.Exception;
            app.UnhandledException += (sender, e) => unhandled = e.ExceptionObject;

            // The NavigationFailed handler leaves Handled false, so Navigate throws. Dispatch
            // passes the error to UnhandledException, which does not handle it either. Run then
            // returns 1 before reading the second "go".
            Assert.Equal(1, Run("go /NoSuchPage.xaml\ngo /Metro7.xaml\n", app));
            Assert.NotNull(failed);
            Assert.Same(failed, unhandled);
            // The error message holds the failed URI and is printed after "Unhandled exception: ".
            Assert.Contains("/NoSuchPage.xaml", screen);
            Assert.IsType<MainPage>(Page);
        }
    }
}

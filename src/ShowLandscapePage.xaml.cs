/*
 * Shows one picture whose path arrives in the picUri query parameter, lets the user pinch to zoom
 * it and drag it, and saves it to the media library. OnNavigatedTo stores the parsed Uri in
 * imageUri, which the save button reuses. Gestures and orientation changes both adjust the
 * imageScale transform and image1's Canvas position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Media;
using Microsoft.Phone.Shell;
using System.Windows.Media.Imaging;

namespace MetroOfBeijing
{
    public partial class ShowLandscapePage : PhoneApplicationPage
    {
        /// <summary>
        /// Set in OnNavigatedTo and reused by ApplicationBarIconButton_Click to read the picture's
        /// bytes for saving.
        /// </summary>
        private Uri imageUri;//保存要显示的图片的uri

        // Constructor
        public ShowLandscapePage()
        {
            InitializeComponent();

            this.ManipulationDelta += new EventHandler<System.Windows.Input.ManipulationDeltaEventArgs>(ShowLandscapePage_ManipulationDelta);
        }

        void ShowLandscapePage_ManipulationDelta(object sender, System.Windows.Input.ManipulationDeltaEventArgs e)
        {
            // A delta whose scale components are both nonzero counts as a pinch; any other delta
            // is applied as a drag.
            if (e.DeltaManipulation.Scale.X != 0 && e.DeltaManipulation.Scale.Y != 0)
            {
                if (e.DeltaManipulation.Scale.X < 0 || e.DeltaManipulation.Scale.Y < 0)
                    return;
                // The smaller factor is applied to both axes so the aspect ratio stays fixed, e.g.
                // X=1.2, Y=1.1 multiplies ScaleX and ScaleY by 1.1.
                if (e.DeltaManipulation.Scale.X < e.DeltaManipulation.Scale.Y)
                {
                    this.imageScale.ScaleX *= e.DeltaManipulation.Scale.X;
                    this.imageScale.ScaleY *= e.DeltaManipulation.Scale.X;
                }
                else
                {
                    this.imageScale.ScaleX *= e.DeltaManipulation.Scale.Y;
                    this.imageScale.ScaleY *= e.DeltaManipulation.Scale.Y;
                }
            }
            else
            {
                // Each event moves the image by its own translation, so successive events add up
                // to the total drag.
                double x = Canvas.GetLeft(this.image1);
                x += e.DeltaManipulation.Translation.X;
                Canvas.SetLeft(this.image1, x);

                double y = Canvas.GetTop(this.image1);
                y += e.DeltaManipulation.Translation.Y;
                Canvas.SetTop(this.image1, y);
            }
        }

        /// <summary>
        /// Runs on each navigation to the page, so image1 and imageUri are refreshed from the
        /// current query string.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // If the picUri key is absent, TryGetValue gives null and the Uri is built from an empty string.
            string uriStr = string.Empty;
            //得到跳转时页面传递的值
            this.NavigationContext.QueryString.TryGetValue("picUri", out uriStr);

            //根据uri的字符串得到uri
            this.imageUri = new Uri(uriStr ?? string.Empty, UriKind.RelativeOrAbsolute);
            //设置要显示的图片
            this.image1.Source = new BitmapImage(this.imageUri);
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            //保存图片的代码
            Microsoft.Xna.Framework.Media.Picture p;
            using (MediaLibrary mediaLibrary = new MediaLibrary())
            {
                // Reads the bytes from the app's packaged resources at the Uri stored during
                // navigation.
                System.Windows.Resources.StreamResourceInfo stream = Application.GetResourceStream(this.imageUri);
                using (stream.Stream)
                    p = mediaLibrary.SavePicture("picName", stream.Stream);
            }

            if (null != p)
            {
                MessageBox.Show("保存成功");
            }
        }

        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {//拨动上下左右朝向
            // Both landscape directions share one layout: a 442-wide, 550-high image at left 100,
            // with the zoom center moved to (400, 240).
            if (PageOrientation.LandscapeLeft == e.Orientation || PageOrientation.LandscapeRight == e.Orientation)
            {
                this.image1.Width = 442;
                this.image1.Height = 550;
                this.imageScale.CenterX = 400;
                this.imageScale.CenterY = 240;
                Canvas.SetLeft(this.image1, 100);
                Canvas.SetTop(this.image1, 0);
            }

            // Portrait-up restores a 480 by 360 image at top 160 with zoom center (240, 400);
            // other orientation values leave the layout unchanged.
            if (PageOrientation.PortraitUp == e.Orientation)
            {
                this.image1.Height = 360;
                this.image1.Width = 480;
                this.imageScale.CenterX = 240;
                this.imageScale.CenterY = 400;
                Canvas.SetLeft(this.image1, 0);
                Canvas.SetTop(this.image1, 160);
            }
        }

    }
}

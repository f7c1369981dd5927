/*
 * Start page whose button opens ShowLandscapePage showing a fixed image bundled with the app.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace MetroOfBeijing
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The image path travels as the picUri query parameter, which ShowLandscapePage reads
            // in OnNavigatedTo.
            this.NavigationService.Navigate(new Uri("/ShowLandscapePage.xaml?picUri=Images/1.jpg", UriKind.Relative));
        }
    }
}

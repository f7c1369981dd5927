/*
 * Page with no logic of its own; everything it shows comes from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace MetroOfBeijing
{
    public partial class Metro7 : PhoneApplicationPage
    {
        // Constructor
        public Metro7()
        {
            InitializeComponent();
        }
    }
}

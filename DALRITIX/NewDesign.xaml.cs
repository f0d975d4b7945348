/*
 * Code-behind for a Grid subclass whose content is built from compiled XAML during construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewDesign : Grid
    {
        public NewDesign()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Grid whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALRITIX {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewDesign2: Grid {
        public NewDesign2() {
            // Creates the child views declared in the paired markup.
            InitializeComponent();
        }
    }
}

/*
 * Declares a Xamarin.Forms Entry subclass whose constructor adds nothing beyond the base.
 */
using Xamarin.Forms;

namespace DALRITIX.Components
{
    public class MyEntry : Entry
    {
        public MyEntry()
        {

        }
    }
}

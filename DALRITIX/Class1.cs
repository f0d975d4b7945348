using System.Collections.Generic;
using System.Collections.ObjectModel;
using DALRITIX.Model;

namespace DALRITIX
{
    /// <summary>
    /// A gallery tile on the search page; the statics hold the gallery and the share links marked.
    /// </summary>
    public class Class1 : NewsCategory
    {
        public static ObservableCollection<Class1> _MainList = new ObservableCollection<Class1>();
        public static List<string> Test = new List<string>();
        public static string ShareUrl = "";
    }
}

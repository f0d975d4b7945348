using System.Collections.Generic;
using System.Threading.Tasks;
using DALRITIX.Model;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// The app's name, the title of every alert.
        /// </summary>
        public static string RootName = "DALRITIX";
        /// <summary>
        /// The picture MsgPopup shows with the update message.
        /// </summary>
        public static string ImagePlayUrl = "playstore.png";
        public static string Mobile = "";
        public static string Pwd = "";
        /// <summary>
        /// The master data the search page's pickers list; empty until GETDET loads it.
        /// </summary>
        public static DATA dATA = new DATA();
        public static List<NewsCategory> CATEGORIES = new List<NewsCategory>();

        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new Login());
        }

        /// <summary>
        /// Loads the master data from Global/GETDET into dATA; when the server can't be reached,
        /// dATA stays as it was.
        /// </summary>
        public async Task GETDET()
        {
            Methods G_obj = new Methods();
            try
            {
                G_obj.response = await G_obj.client.GetAsync(G_obj.URL + "Global/GETDET");
                if (G_obj.response.IsSuccessStatusCode)
                {
                    dATA = JsonConvert.DeserializeObject<DATA>(await G_obj.response.Content.ReadAsStringAsync()) ?? new DATA();
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}

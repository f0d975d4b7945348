/*
 * Holds one item record: its weights, rates, wastage, making charges, stone details, tax and sale
 * amounts, mostly as nullable values. Only Img and VISIBLE report changes, through
 * OnPropertyChanged, so a bound view refreshes when either is set; changes to the other properties
 * are not reported to bindings.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DALRITIX.Model
{
    public class NewsCategory  :   System.ComponentModel.INotifyPropertyChanged
    {
        private string _Img;

        public string Img
        {
            get { return _Img; }
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one.
            set { _Img = value;
                OnPropertyChanged();
            }
        }
        private bool _VISIBLE;

        public bool VISIBLE
        {
            get { return _VISIBLE; }
            set { 
                _VISIBLE = value;
                OnPropertyChanged();
            }
        }


        public string TAGNO { get; set; }
        public Uri ImageUrl { get; set; }
        public string METAL { get; set; }
        public string SALESDATE { get; set; }
        public int DAYS { get; set; }
        public string ITEM { get; set; }
        public string SUBITEM { get; set; }
        /// <summary>
        /// Nullable numbers let a missing value stay null instead of reading as zero.
        /// </summary>
        public int? ITEMID { get; set; }
        public int? SUBITEMID { get; set; }
        public int? PCS { get; set; }
        public decimal? GRSWT { get; set; }
        public decimal? NETWT { get; set; }
        public string CALTYPE { get; set; }
        public decimal? RATE { get; set; }
        public decimal? MAXWASTPER { get; set; }
        public decimal? WASTAGE { get; set; }
        public decimal? MAXMCGRM { get; set; }
        public decimal? MCHARGE { get; set; }
        public decimal? TAXPER { get; set; }
        public decimal? SALEWT { get; set; }
        public decimal? GRSAMOUNT { get; set; }
        public decimal? STONEAMT { get; set; }
        public decimal? AMOUNT { get; set; }
        public decimal? TAX { get; set; }
        public decimal? SALEVALUE { get; set; }
        public int? STNPCS { get; set; }
        public decimal? STNAMT { get; set; }
        public decimal? STNWT { get; set; }
        public string PCTFILE { get; set; }
        public string COSTID { get; set; }
        public string DESIGNERNAME { get; set; }
        public string STATUS { get; set; }
        public decimal? TOUCH { get; set; }
        public string CATCODE { get; set; }
        public decimal? SALVALUE { get; set; }
        public string TOFLAG { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name, so the Img setter reports "Img"
        /// without passing it explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call skips raising the event when nothing has subscribed.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
     


    }
}

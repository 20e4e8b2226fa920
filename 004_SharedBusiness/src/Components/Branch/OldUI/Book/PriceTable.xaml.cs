using Shared.Business.Storage.Bo;
using Shared.Core.Extender;
using Shared.Core.Resources;
using System.ComponentModel;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceTable : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Data defaults to null, so Update can receive null.
        /// </summary>
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(Price), typeof(PriceTable), default(Price));

        public PriceTable()
        {
            InitializeComponent();
        }

        public Price Data
        {
            get => (Price) GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change of Data pushes values into the view model; other property changes just
            // go to the base handler.
            if (propertyName == DataProperty.PropertyName)
            {
                BindingContext.CastObject<PriceTableViewModel>().Update(this.Data);
                return;
            }
        }

        private void VisualElement_OnSizeChanged(object sender, System.EventArgs e)
        {
            if (sender.CastObject<View>() is View view)
            {
                // The view model height feeds this same column's HeightRequest; Height leaves out
                // the column's Margin, so the measured height is kept as it is and the next size
                // change finds it unchanged.
                BindingContext.CastObject<PriceTableViewModel>().ListPriceHeight = view.Height;
            }
        }
    }
}

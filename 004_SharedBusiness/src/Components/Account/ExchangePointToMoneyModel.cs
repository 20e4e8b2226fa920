/*
 * Wraps one point-to-money option as a bindable item: the constructor keeps the raw point count
 * plus formatted point and money texts, and each change to IsSelected swaps the background and
 * text colours, raising change notifications for both.
 */
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Xamarin.Forms;
using Shared.Core.Utilities;
using Shared.Connect.Tcp;
using Shared.Core.DependencyServices;
using Shared.Connect.Http;
using Shared.Business.Utilities;

namespace Shared.Business.Components.Account
{
    public partial class ExchangePointToMoneyModel: BindableBase
    {
        bool _isSelected;
        public ExchangePointToMoneyModel(PointToMoneyModel model)
        {
            PointNumber = model.Point;
            Point = Utils.FormatNumber(model.Point);
            Money = UiUtils.FormatMoneyByThousand(model.Money);
            // _isSelected still holds its default false here, so every new item starts with a
            // white background and primary-coloured text.
            BgColor = IsSelected ? Colors.Primary : Color.White;
            TextColor = IsSelected ? Color.White : Colors.Primary;
        }

        /// <summary>
        /// Unformatted point value kept alongside the display string Point.
        /// </summary>
        public int PointNumber { get; set; }
        public string Point { get; set; }

        public string Money { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                BgColor = _isSelected ? Colors.Primary : Color.White;
                TextColor = _isSelected ? Color.White : Colors.Primary;
            }
        }

        public Color BgColor { get { return _bgColor; } set { SetProperty(ref _bgColor, value); } }
        public Color TextColor { get { return _textColor; } set { SetProperty(ref _textColor, value); } }
    }
}

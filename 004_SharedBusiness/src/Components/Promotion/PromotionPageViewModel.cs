/*
 * Loads the promotions when the view is created and turns each one the customer may see into a row
 * that carries the selection callback. IsEmpty follows the resulting list, so the page can show
 * its empty state. What happens on a pick is decided by whoever builds this view model.
 */
using System;
using System.Linq;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Storage;
using Shared.Connect.Http;
using Shared.Core.MVVM;
using Syncfusion.DataSource.Extensions;

namespace Shared.Business.Components.Promotion
{
    /// <summary>The promotion list: the codes the backend offers the customer for the company (GetPromotionV4).</summary>
    public class PromotionPageViewModel : ListViewViewModel<PromotionModel>
    {
        /// <summary>
        /// Passed unchanged to every PromotionModel row built from the reply.
        /// </summary>
        private readonly Action<string> _selectPromotion;
        private bool _isEmpty;

        public PromotionPageViewModel(Action<string> selectPromotion)
        {
            _selectPromotion = selectPromotion;
        }

        public bool IsEmpty
        {
            get => _isEmpty;
            set => SetProperty(ref _isEmpty, value);
        }

        public override async void OnCreateView()
        {
            // The request signs in with the stored phone and password. With no company on the
            // active booking, the company id sent is 0.
            await new GetPromotionV4Controller()
                .IsWaiting(true)
                .OnSubscribe(new GetPromotionRequest
                {
                    UserName = SessionStore.User.Phone,
                    Password = SessionStore.User.Password,
                    CompanyId = SessionStore.ActiveBooked.Company?.CompanyKey ?? 0
                })
                .OnComplete(promotions =>
                {
                    // Only promotions flagged IsDisplay become rows. For example, a reply of three
                    // with one hidden gives two rows and IsEmpty false.
                    DataSet = promotions.Where(p => p.IsDisplay).Select(p => new PromotionModel(p, _selectPromotion)).ToObservableCollection();
                    IsEmpty = DataSet.Count == 0;
                });
        }
    }
}

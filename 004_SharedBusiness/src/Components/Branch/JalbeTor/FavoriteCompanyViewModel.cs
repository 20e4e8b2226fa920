using System.Collections.Generic;
using System.Linq;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Core.Widget;
using Shared.Core.MVVM;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Shared.Business.Components.Branch.JalbeTor
{
    /// <summary>
    /// 
    /// View Model cho Trang công ty yêu thích
    /// Chứa các hàm xử lý logic
    /// 
    /// </summary>
    public class FavoriteCompanyViewModel : BindableLayoutViewModel<FavoriteCompanyModel>
    {
        public const int ParentId = 0;

        #region COMMANDS

        public DelegateCommand ConfirmCommand { get; set; }

        #endregion

        #region CONSTRUCTOR

        public FavoriteCompanyViewModel()
        {
            ConfirmCommand = new DelegateCommand(OnConfirm, 500L);
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Cập nhật danh sách các công ty khi di chyển sang trang
        /// </summary>
        /// <param name="list">Danh sách công ty</param>
        public void UpdateParam(List<Company> list)
        {
            // Companies sharing a non-blank group name collapse into one row, and the first one in
            // the list is kept. Companies with no group name never compare equal, so each of
            // them keeps its own row.
            var data = list.Distinct(new CompanyCompareByGroupName()).Select(c => new FavoriteCompanyModel(c));

            // Sorting by ParentId first puts the parent rows (ParentId 0) at the top, and ThenBy
            // orders the rows by their display name.
            DataSet = data.OrderBy(c => c.Company.ParentId).ThenBy(c => c.Name).ToObservableCollection();

        }

        #endregion

        #region OVERRIDE METHODS

        public override void ItemTappedExecute(FavoriteCompanyModel model)
        {
            if (model.IsParent)
            {
                ItemTappedExecuteParentCompany(model);
                return;
            }

            ItemTappedExecuteChildCompany(model);
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Xử lý khi ấn và 1 item của công ty cha
        /// </summary>
        /// <param name="model">Model công ty</param>
        private void ItemTappedExecuteParentCompany(FavoriteCompanyModel model)
        {
            // Every row, the tapped parent included, ends up with the negation of the parent's old
            // state, so one tap marks or unmarks all rows.
            var isActive = !model.IsActive;

            foreach (var c in DataSet)
            {
                c.IsActive = isActive;
            }
        }

        /// <summary>
        /// Xử lý khi ấn vào 1 item của công ty con
        /// </summary>
        /// <param name="model">Model công ty</param>
        private void ItemTappedExecuteChildCompany(FavoriteCompanyModel model)
        {
            // Setting IsActive also rewrites Company.CompanyType, so the toggle changes the stored
            // company object directly.
            model.IsActive = !model.IsActive;

            // parent
            var parent = DataSet.FirstOrDefault(c => c.IsParent);

            if (parent != null)
            {
                // The parent shows as active only while every child row is active. With no child
                // rows, All returns true and the parent becomes active.
                parent.IsActive = DataSet.Where(c => !c.IsParent).All(c => c.IsActive);
            }
        }

        /// <summary>
        /// Every row is written back, changed or not, and the session list is then reloaded from
        /// the store so later filtering sees the new favourites.
        /// </summary>
        private void OnConfirm()
        {
            foreach (var c in DataSet)
            {
                CompanyDao.Update(c.Company);
            }

            SessionStore.Current.Companies = CompanyDao.All();

            PageMap.Back();
        }

        #endregion
    }


    /// <summary>
    /// Wraps one Company for the favourites list. IsActive is tied to the company's CompanyType in
    /// both directions.
    /// </summary>
    public class FavoriteCompanyModel : BindableBase
    {
        #region PRIVATES

        private string _image;

        private string _name;

        private Color _favoriteColor;

        private bool _isActive;

        #endregion


        #region CONSTRUCTOR

        public FavoriteCompanyModel(Company company)
        {
            Company = company;

            Image = company.GetIconSource();

            // The display name uses the group name when one is set, and otherwise falls back to
            // the company's own name.
            Name = !string.IsNullOrWhiteSpace(company.CompanyOption?.GroupName) ? company.CompanyOption.GroupName : company.Name;

            IsActive = company.CompanyType == Constant.CompanyType.Favorite;

            IsParent = company.ParentId == FavoriteCompanyViewModel.ParentId;
        }

        #endregion

        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public Company Company { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public Color FavoriteColor
        {
            get => _favoriteColor;
            set => SetProperty(ref _favoriteColor, value);
        }

        /// <summary>
        /// Trạng thái yêu thích hay không
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            // The setter raises no change notification for IsActive itself. Views only see the
            // change through FavoriteColor, and the same write also changes the wrapped company's
            // type.
            set
            {
                _isActive = value;
                FavoriteColor = _isActive ? Color.Gold : Color.DarkGray;

                Company.CompanyType = _isActive ? Constant.CompanyType.Favorite : Constant.CompanyType.Normal;
            }
        }

        /// <summary>
        /// Có phải là công ty cha có các công ty con hay không
        /// </summary>
        public bool IsParent { get; set; }
    }


    /// <summary>
    /// Equality goes by group name only. Two companies without a non-blank group name are never
    /// equal unless they are the same reference.
    /// </summary>
    public class CompanyCompareByGroupName : IEqualityComparer<Company>
    {
        public bool Equals(Company x, Company y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            if (x.GetType() != y.GetType()) return false;

            if (string.IsNullOrWhiteSpace(x.CompanyOption?.GroupName)) return false;
            if (string.IsNullOrWhiteSpace(y.CompanyOption?.GroupName)) return false;

            return x.CompanyOption.GroupName == y.CompanyOption.GroupName;
        }

        public int GetHashCode(Company obj)
        {
            // Blank or missing group names all hash to 0. This matches Equals, which treats such
            // companies as unequal unless they are the same reference.
            return string.IsNullOrWhiteSpace(obj.CompanyOption?.GroupName) ? 0 : obj.CompanyOption.GroupName.GetHashCode();
        }
    }
}

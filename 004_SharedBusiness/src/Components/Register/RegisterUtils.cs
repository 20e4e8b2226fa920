namespace Shared.Business.Components.Register
{
    public static class RegisterUtils
    {
        /// <summary>A user not signed up yet: the sign-in page of the theme.</summary>
        public static void ShowRegister()
        {
            PageMap.SetRoot(PageMap.NavigationNextPage.GetSignInPage());
        }
    }
}

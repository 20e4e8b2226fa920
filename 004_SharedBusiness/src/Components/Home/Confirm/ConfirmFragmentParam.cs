namespace Shared.Business.Components.Home.Confirm
{
    /// <summary>What the confirmation fragment is opened with.</summary>
    public class ConfirmFragmentParam
    {
    }
}

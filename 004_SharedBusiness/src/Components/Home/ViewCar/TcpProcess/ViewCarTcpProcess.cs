namespace Shared.Business.Components.Home.ViewCar.TcpProcess
{
    /// <summary>
    /// The booking's TCP conversation while a car is sought and followed (ByPeople/ByGoods and
    /// the JalbeTor variant build on it). Only the type is here yet; the booking job fills it.
    /// </summary>
    public abstract partial class ViewCarTcpProcess
    {
    }
}

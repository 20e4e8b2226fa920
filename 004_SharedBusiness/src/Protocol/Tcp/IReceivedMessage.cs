/*
 * Callback contract for receiving a BaMessage, or an error given as an integer code with its
 * message.
 */
using Shared.Connect.Tcp;

namespace Shared.Business.Protocol.Tcp
{
    public interface IReceivedMessage
    {
        void OnReceivedMessage(BaMessage message);

        void OnReceivedError(int what, BaMessage message);
    }
}

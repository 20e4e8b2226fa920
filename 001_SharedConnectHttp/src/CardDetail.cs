/*
 * Defines the card-detail action. The request identifies a card by Serial, adds Mobile and
 * Password, and pages the result with Page and PageSize. The response returns a status, a message,
 * one card model and a list of payment histories.
 */
using System;
using System.Collections.Generic;
using Shared.Connect.Constant;
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
    public class GetCardDetailController : Http.Core.HttpAction<MemberCardRequest, MemberCardResponse>
    {
        public override string GetMethodName()
        {
            return "CustGetCardDetail";
        }
    }

    public class MemberCardRequest
    {
        [PropertyIndex(Index = 0)]
        public string Serial { get; set; }

        [PropertyIndex(Index = 1)]
        public string Mobile { get; set; }

        [PropertyIndex(Index = 2)]
        public string Password { get; set; }

        /// <summary>
        /// Page and PageSize are plain ints, so a caller that sets neither sends 0 for both.
        /// </summary>
        [PropertyIndex(Index = 3)]
        public int Page { get; set; }

        [PropertyIndex(Index = 4)]
        public int PageSize { get; set; }
    }

    public class MemberCardResponse
    {
        [PropertyIndex(Index = 0)]
        public CardPaymentStatus Status { get; set; }

        [PropertyIndex(Index = 1)]
        public string Message { get; set; }

        [PropertyIndex(Index = 2)]
        public MemberCardModel CardDetail { get; set; }

        [PropertyIndex(Index = 3)]
        public List<HistoryPaymentCard> CardHistories { get; set; }
    }
}

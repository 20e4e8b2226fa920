/*
 * Runs each API controller end to end against the in-process server that BackendFixture starts.
 * Every call goes through the Api helpers, which subscribe the controller and turn its success or
 * error callback into an awaited Task. Tests that change account or trip state sign up their own
 * phone number, so their data does not collide. Owner is the one number whose card and history the
 * server already holds. The later tests drive the binary and JSON pipelines into each error
 * callback: unknown method, empty body, rejection by an IsError predicate, and a refused
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Http.ApiHistory;
using Shared.Connect.Http.Core;
using Shared.Connect.Http.OrderTrip;
using Shared.Connect.Model;
using Shared.Connect.ZDeveloper;
using Rg.Plugins.Popup.Services;
using Shared.Core.Dialog;
using Shared.Core.Model;
using Xamarin.Forms;
using Xunit;
using static TordeNex.Tests.Connect.Api;

namespace TordeNex.Tests.Connect
{
    /// <summary>Each API job through its real controller against the backend replacement on loopback.</summary>
    public class ApiJobTests : IClassFixture<BackendFixture>
    {
        // The owner of card TNC-0001 and of the seeded history in stubs/Server/data.
        private const string Owner = "0900000001", OwnerPassword = "owner-pw";
        /// <summary>
        /// Three fixed points in the same city. From BenThanh, ThuDuc is farther than Airport: the
        /// latitude gap is about 0.077 against 0.046. The price test relies on that order.
        /// </summary>
        private static readonly LatLng BenThanh = new LatLng { Lat = 10.7725, Lng = 106.698 };
        private static readonly LatLng Airport = new LatLng { Lat = 10.8185, Lng = 106.6588 };
        private static readonly LatLng ThuDuc = new LatLng { Lat = 10.8497, Lng = 106.7716 };
        private readonly BackendFixture _fx;

        public ApiJobTests(BackendFixture fx) => _fx = fx;

        private static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>
        /// Address stores float coordinates, so later asserts compare trip positions with
        /// (float)BenThanh.Lat rather than the double.
        /// </summary>
        private static Address Place(string name, LatLng p) => new Address { Name = name, Lat = (float)p.Lat, Lng = (float)p.Lng };

        [Fact]
        public async Task A1_A3_SignIn_Register_Validate()
        {
            const string phone = "0900000101";
            var signIn = await Ok(new SignInController(), new SignInRequest { PhoneNumber = phone });
            // The sign-in reply does not carry the SMS code itself but its MD5 as hex.
            // Convert.ToHexString yields uppercase, so the compare ignores case.
            Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(_fx.LastCode(phone)))), signIn.CodeActive, ignoreCase: true);

            var register = await Ok(new RegisterController(), new RegisterRequest { PhoneNumber = phone, Name = "Minh", Email = "minh@example.com", CountryCode = "84" });
            var registerV2 = await Ok(new RegisterControllerV2(), new RegisterRequestV2 { PhoneNumber = phone, Name = "Minh Tran", Address = "1 Le Loi", Model = "Pixel 7" });
            // Registering the same phone through both versions returns the same Reference, so the
            // V2 call updates the existing account rather than creating a second one.
            Assert.Equal(register.Reference, registerV2.Reference);

            var valid = await Ok(new ValidateController(), new ValidateRequest { Phone = phone, VerifyCode = _fx.LastCode(phone), Password = "pw" });
            // Validate reports the name from the V2 registration but the email from the first one.
            // The V2 request carries no email, so the earlier value stays. Status 1 is the value
            // SignUp also requires.
            Assert.Equal((1, "Minh Tran", "minh@example.com"), (valid.Status, valid.Name, valid.Email));
        }

        [Fact]
        public async Task A4_A5_UpdateAndDeleteAccount()
        {
            const string phone = "0900000102";
            await _fx.SignUp(phone, "old-pw");
            var update = new UpdateAccRequest { PhoneNumber = phone, Password = "old-pw", Name = "Lan", Email = "lan@example.com" };
            // Updating the account needs the current password. The new name is then visible in a
            // fresh sign-in reply before the account is deleted.
            Assert.Equal(1, (await Ok(new TrustController(), update)).Status);
            Assert.Equal("Lan", (await Ok(new SignInController(), new SignInRequest { PhoneNumber = phone })).Name);
            Assert.Equal(1, (await Ok(new DeleteController(), new RemoveAccRequest { PhoneNumber = phone, Password = "old-pw" })).Status);
        }

        [Fact]
        public async Task A6_CardDetail()
        {
            await _fx.SignUp(Owner, OwnerPassword);
            // With Page 1 and PageSize 2 the server returns exactly two history entries. At least
            // one of them is a failed payment.
            var card = await Ok(new GetCardDetailController(), new MemberCardRequest { Serial = "TNC-0001", Mobile = Owner, Password = OwnerPassword, Page = 1, PageSize = 2 });
            Assert.Equal((CardPaymentStatus.Success, "TNC-0001", 2), (card.Status, card.CardDetail.Serial, card.CardHistories.Count));
            Assert.Contains(card.CardHistories, h => h.Status == CardStatus.Fail);
        }

        [Fact]
        public async Task A7_OnlineHistory()
        {
            await _fx.SignUp(Owner, OwnerPassword);
            var all = await Ok(new OnlineHistoryV3Controller(), new HistoryRequestV3 { PhoneNumber = Owner, Password = OwnerPassword });
            // Reads the history the server holds for Owner and expects a completed trip that
            // starts at Ben Thanh Market.
            Assert.Contains(all.Histories, h => h.Status == HistoryStatus.Completed && h.FromAddress.Name == "Ben Thanh Market");
        }

        [Fact]
        public async Task A9_A14_Companies_And_OrderData()
        {
            var companies = (await Ok(new GetAllCompanyController(), new GetAllCompanyRequest())).Companies;
            // Every company points its TCP domain at loopback and its HTTP domain at this server's
            // base URL. The app therefore follows any company back to the same test server.
            Assert.All(companies, c => Assert.Equal(("127.0.0.1", _fx.Server.BaseUrl), (c.TCPDomain, c.HTTPDomain)));

            var express = await Ok(new OrderDataSyncV2Controller(), new OrderDataSyncRequestV2 { CompanyId = 3 });
            Assert.Contains(express.WeightTypes, w => w.WeightFeeType == WeightFeeType.Percent);
            // Company 3's order data must include a percent-based weight fee and a payment type
            // billed to the receiver.
            Assert.Contains(express.PaymentTypes, p => p.GroupType == PaymentGroupTypeEnum.Receiver);
        }

        [Fact]
        public async Task A10_CheckPrice_V4_V5()
        {
            const string phone = "0900000104";
            await _fx.SignUp(phone, "price-pw");
            // Builds either request version, because V5 derives from V4. Account, origin, router
            // and promotion use stay fixed, so only the destination and the sale code differ
            // between the two calls.
            T Ask<T>(LatLng to, string code = null) where T : CheckPriceAndSaleOffCodeRequestV4, new() => new T
            {
                CompanyId = 1, UserName = phone, Password = "price-pw", FromCoordinate = BenThanh, ToCoordinate = to,
                SaleCode = code, RouterId = 5, PromoteUseType = PromotionActionType.PickAddress,
            };
            var near = await Ok(new CheckPriceAndSaleOffCodeV4Controller(), Ask<CheckPriceAndSaleOffCodeRequestV4>(Airport));
            var far = await Ok(new CheckPriceAndSaleOffCodeV5Controller(), Ask<CheckPriceAndSaleOffCodeRequestV5>(ThuDuc, "TAXI10"));
            // The ThuDuc trip with code TAXI10 is both longer and dearer than the Airport trip.
            // Its code is reported Valid, and every child price carries a percent promotion.
            Assert.True(far.Distance > near.Distance && far.Price > near.Price);
            Assert.NotEmpty(near.ChildPrices);
            Assert.Equal(PromotionStatus.Valid, far.SaleCodeStatus);
            Assert.All(far.ChildPrices, p => Assert.Equal(PromoteType.Percent, p.PromoteFormat));
        }

        [Fact]
        public async Task A8_A11_A13_TripFlow()
        {
            const string phone = "0900000103", password = "trip-pw";
            await _fx.SignUp(phone, password);
            var bookId = Guid.NewGuid().ToString();
            // Two trips in one init call. The first supplies its own BookId; the second leaves it
            // out, so its id is read from the reply below.
            var init = await Ok(new InitMultiTripController(), new InitMultiTripRequest
            {
                Mobile = phone, Password = password, Trips = new List<InitMultiTripItem>
                {
                    new InitMultiTripItem { BookId = bookId, CompanyId = 3, CarType = 25, FromAddress = Place("Ben Thanh", BenThanh), ToAddress = Place("Airport", Airport), Comment = "gate 2" },
                    new InitMultiTripItem { CompanyId = 3, CarType = 23, FromAddress = Place("Airport", Airport), ToAddress = Place("Thu Duc", ThuDuc) },
                },
            });
            Assert.Equal(bookId, init.Trips[0].BookId);
            // Each new trip starts as received by the system, in a New group, with an order code
            // prefixed TN. The two codes must differ.
            Assert.All(init.Trips, t => Assert.Equal((OrderStatus.SystemReceivedOrder, OrderGroupStatus.New, true), (t.OrderStatus, t.OrderGroupStatus, t.OrderCode.StartsWith("TN"))));
            var otherId = init.Trips[1].BookId;
            Assert.NotEqual(init.Trips[0].OrderCode, init.Trips[1].OrderCode);

            // A status request for any set of book ids, sent from a fixed position of 10.77,
            // 106.7.
            GetMultiTripStatusRequest Ask(params string[] ids) => new GetMultiTripStatusRequest
                { Mobile = phone, Password = password, Lat = 10.77, Lng = 106.7, Trips = ids.Select(id => new GetMultiTripRequestItem { BookId = id }).ToList() };
            var status = await Ok(new GetMultiTripStatusController(), Ask(bookId, "no-such-trip"));
            // An unknown id yields OrderStatus.None rather than an error. Replies come back in
            // request order.
            Assert.Equal(new[] { OrderStatus.SystemReceivedOrder, OrderStatus.None }, status.Trips.Select(t => t.OrderStatus));
            // The reply echoes the requester's latitude at the top level. Each trip's own Lat is
            // its pickup point as a float.
            Assert.Equal((10.77, (float)BenThanh.Lat), (status.Lat, status.Trips[0].Lat));

            var tracking = await Ok(new TrackingLocationController(), new TrackingLocationRequest { PhoneNumber = phone, Password = password, BookCode = init.Trips[0].OrderCode });
            // Tracking by order code reports the pickup coordinates as the trip's location at this
            // stage.
            Assert.Equal(((float)BenThanh.Lat, (float)BenThanh.Lng, OrderStatus.SystemReceivedOrder), (tracking.Lat, tracking.Lng, tracking.OrderStatus));

            var cancel = await Ok(new UpdateMultiTripStatusController(), new UpdateMultiTripStatusRequest
            {
                Mobile = phone, Password = password,
                Trips = new List<UpdateMultiTripStatusItem> { new UpdateMultiTripStatusItem { BookId = bookId, OrderState = OrderStatus.CustCancel, Comment = "changed plans" } },
            });
            // The reply's BookId is a Guid, hence the Parse. The new state and comment are echoed
            // back.
            Assert.Equal((Guid.Parse(bookId), OrderStatus.CustCancel, "changed plans"), (cancel.Trips.Single().BookId, cancel.Trips[0].OrderState, cancel.Trips[0].Comment));
            var after = await Ok(new GetMultiTripStatusController(), Ask(bookId, otherId));
            // Only the cancelled trip changes; the second trip is still SystemReceivedOrder.
            Assert.Equal(new[] { OrderStatus.CustCancel, OrderStatus.SystemReceivedOrder }, after.Trips.Select(t => t.OrderStatus));
        }

        [Fact]
        public async Task A17_Download()
        {
            // The download action takes a full URL instead of a method name and returns the file
            // as bytes.
            var file = await Ok(new HttpDownloadAction(_fx.Server.BaseUrl + "files/welcome.txt"), new HttpDownloadRequest());
            Assert.StartsWith("Welcome to TordeNex", Encoding.UTF8.GetString(file.Stream));
        }

        [Fact]
        public async Task A16_WaitingShowsTheMessageGivenElseASpinner()
        {
            var shown = new List<string>();
            // On every popup stack change, records the text of a WaitDialog's second child label,
            // or the type name of any other popup.
            void Seen(object sender, EventArgs e) => shown.AddRange(PopupNavigation.Instance.PopupStack
                .Select(p => p is WaitDialog ? ((Label)((StackLayout)p.Content).Children[1]).Text : p.GetType().Name));
            PopupNavigation.Instance.Changed += Seen;
            try
            {
                // Waiting without a message shows a WaitCircle. Waiting with SetWaitingMessage
                // shows a WaitDialog that holds that text.
                await Ok(new OrderDataSyncV2Controller().IsWaiting(true), new OrderDataSyncRequestV2 { CompanyId = 3 });
                await Ok(new OrderDataSyncV2Controller().IsWaiting(true).SetWaitingMessage("Loading options"), new OrderDataSyncRequestV2 { CompanyId = 3 });
            }
            finally
            {
                // Unsubscribing in finally keeps the handler from filling the list during later
                // popup changes, even if a call throws.
                PopupNavigation.Instance.Changed -= Seen;
            }
            // Distinct is needed because the handler fires on both push and pop and sees the same
            // popup more than once.
            Assert.Equal(new[] { nameof(WaitCircle), "Loading options" }, shown.Distinct());
        }

        [Fact]
        public async Task BinaryPipeline_ErrorPaths()
        {
            var known = new SignInRequest { PhoneNumber = "0900000199" };
            // On the binary pipeline, an unknown method name reaches OnError as NotFoundApi, and
            // Post returns null.
            Assert.Equal(ErrorCode.NotFoundApi, (await Err(new SignInController().SetMethodName("NoSuchApi").OnSubscribe(known))).Code);
            Assert.Null(await new SignInController().SetMethodName("NoSuchApi").Post(known));

            // CustLogin without a phone number answers an empty body: no result.
            var noResult = await Run<bool>(done => new SignInController().OnSubscribe(new SignInRequest())
                .OnNoResult(r => done.TrySetResult(r == null)).OnComplete(_ => done.TrySetResult(false)));
            Assert.True(noResult);
            // The same empty reply, observed only through OnError, arrives as NullableResult.
            Assert.Equal(ErrorCode.NullableResult, (await Err(new SignInController().OnSubscribe(new SignInRequest()))).Code);

            // The sign-in reply carries Code 1. The predicate marks it as bad, so OnError gets
            // InvalidData together with that reply.
            var (invalid, reply) = await Err(new SignInController().OnSubscribe(known).IsError(r => r.Code != 0));
            Assert.Equal((ErrorCode.InvalidData, 1), (invalid, (int)reply.Code));
            // With nothing listening on the port and two retries allowed, the failure is reported
            // as Exception.
            Assert.Equal(ErrorCode.Exception, (await Err(new SignInController().SetUrl(ClosedPortUrl()).SetRetry(2).OnSubscribe(known))).Code);
        }

        [Fact]
        public async Task A16_JsonPipeline_ErrorPaths()
        {
            var express = new OrderDataSyncRequestV2 { CompanyId = 3 };
            // The envelope carries NotFoundApi; the code handed to OnError is Exception (reported: HttpJsonAction.RequestObject).
            Assert.Equal(ErrorCode.NotFoundApi, (await Err(new OrderDataSyncV2Controller().SetMethodName("NoSuchApi").OnSubscribe(express))).Result.ErrorCode);
            // Unlike the binary Post, the JSON Post returns the envelope, whose ErrorCode is
            // NotFoundApi.
            Assert.Equal(ErrorCode.NotFoundApi, (await new OrderDataSyncV2Controller().SetMethodName("NoSuchApi").Post(express)).ErrorCode);

            // No request object: the server answers an empty body.
            var noResult = await Run<ErrorCode>(done => new OrderDataSyncV2Controller()
                .OnNoResult(r => done.TrySetResult(r.ErrorCode)).OnComplete(_ => done.TrySetResult(ErrorCode.NoError)));
            Assert.Equal(ErrorCode.NoResult, noResult);
            // Observed through OnError only, the same missing request yields NullableResult.
            Assert.Equal(ErrorCode.NullableResult, (await Err(new OrderDataSyncV2Controller())).Code);

            // Company 3 has more than two weight types, so this predicate flags the reply and
            // OnError gets InvalidData.
            Assert.Equal(ErrorCode.InvalidData, (await Err(new OrderDataSyncV2Controller().OnSubscribe(express).IsError(r => r.Data.WeightTypes.Count > 2))).Code);
            // A wrong password is refused. Both the callback code and the envelope's ErrorCode are
            // InvalidData, and the envelope's message mentions the password.
            var (refused, body) = await Err(new OnlineHistoryV3Controller().OnSubscribe(new HistoryRequestV3 { PhoneNumber = Owner, Password = "wrong" }));
            Assert.Equal((ErrorCode.InvalidData, ErrorCode.InvalidData), (refused, body.ErrorCode));
            Assert.Contains("password", body.Message);
            // As on the binary pipeline, a refused connection after two retries ends in Exception.
            Assert.Equal(ErrorCode.Exception, (await Err(new OrderDataSyncV2Controller().SetUrl(ClosedPortUrl()).SetRetry(2).OnSubscribe(express))).Code);
        }
    }
}

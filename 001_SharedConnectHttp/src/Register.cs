/*
 * Defines two registration actions, "Register" and "RegisterV2", which share one response type.
 * RegisterRequestV2 inherits every indexed property of RegisterRequest and continues the numbering
 * from 8 with address and device details. A new base field that took an index from 8 to 14 would
 * repeat a number already used in the combined type.
 */
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
	public class RegisterController : Http.Core.HttpAction<RegisterRequest, RegisterResponse>
	{
		public override string GetMethodName() {
			return "Register";
		}
	}

	public class RegisterRequest
	{
		[PropertyIndex(Index = 0)]
		public short Language { get; set; }

		[PropertyIndex(Index = 1)]
		public string PhoneNumber { get; set; }

		[PropertyIndex(Index = 2)]
		public string Email { get; set; }

		[PropertyIndex(Index = 3)]
		public string Name { get; set; }

		/// <summary>
		/// Reference is also returned at index 3 of RegisterResponse.
		/// </summary>
		[PropertyIndex(Index = 4)]
		public string Reference { get; set; }

		[PropertyIndex(Index = 5)]
		public string Uuid { get; set; }

        [PropertyIndex(Index = 6)]
        public string CountryCode { get; set; }

        [PropertyIndex(Index = 7)]
        public string Mrs { get; set; }
    }

	public class RegisterResponse
	{
		[PropertyIndex(Index = 0)]
		public byte Code { get; set; }
		[PropertyIndex(Index = 1)]
		public string Message { get; set; }
		[PropertyIndex(Index = 2)]
		public long Time { get; set; }
		[PropertyIndex(Index = 3)]
		public string Reference { get; set; }
	}

    //------------ Register V2 --------------
    public class RegisterControllerV2 : Http.Core.HttpAction<RegisterRequestV2, RegisterResponse>
    {
        /// <summary>
        /// Only the name string differs from RegisterController. Both use RegisterResponse, so a V2
        /// reply carries the same four fields.
        /// </summary>
        public override string GetMethodName() {
            return "RegisterV2";
        }
    }

    /// <summary>
    /// The V2 fields follow the base class's, which end with Mrs at index 7.
    /// </summary>
    public class RegisterRequestV2 : RegisterRequest
    {
        /// <summary>
        /// Index 8 directly follows the base class's last index, which keeps the combined numbering
        /// 0 to 14 without gaps.
        /// </summary>
        [PropertyIndex(Index = 8)]
        public string Address { get; set; }

        [PropertyIndex(Index = 9)]
        public string IMEI { get; set; }

        [PropertyIndex(Index = 10)]
        public string Model { get; set; }

        [PropertyIndex(Index = 11)]
        public string Manufacture { get; set; }

        [PropertyIndex(Index = 12)]
        public string VersionRelease { get; set; }

        [PropertyIndex(Index = 13)]
        public string NetworkOperatorName { get; set; }

        [PropertyIndex(Index = 14)]
        public string Device { get; set; }
    }
}

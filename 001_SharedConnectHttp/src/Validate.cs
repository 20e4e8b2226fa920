/*
 * Defines the "Validate" action, which sends a verification code with country code, phone,
 * password and uuid. It receives a byte status together with email, name and the Avartar string.
 */
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
	public class ValidateController : Http.Core.HttpAction<ValidateRequest, ValidateResponse>
	{
		public override string GetMethodName() {
			return "Validate";
		}
	}

	public class ValidateRequest
	{
		/// <summary>
		/// VerifyCode sits at index 0, ahead of the phone and password fields.
		/// </summary>
		[PropertyIndex(Index = 0)]
		public string VerifyCode { get; set; }

		[PropertyIndex(Index = 1)]
		public string CountryCode { get; set; }

		[PropertyIndex(Index = 2)]
		public string Phone { get; set; }

		[PropertyIndex(Index = 3)]
		public string Password { get; set; }

		[PropertyIndex(Index = 4)]
		public string Uuid { get; set; }
	}

	public class ValidateResponse
	{
		[PropertyIndex(Index = 0)]
		public byte Status { get; set; }

		[PropertyIndex(Index = 1)]
		public string Email { get; set; }

		[PropertyIndex(Index = 2)]
		public string Name { get; set; }

		[PropertyIndex(Index = 3)]
		public string Avartar { get; set; }
	}
}

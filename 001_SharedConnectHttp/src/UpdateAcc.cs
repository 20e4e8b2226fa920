/*
 * Defines the "Trusted2" action. Its request carries language, country code, phone, password and
 * uuid, plus profile fields that include an image as a Base64 string. The reply is a byte status
 * and a message.
 */
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
	public class TrustController : Http.Core.HttpAction<UpdateAccRequest, UpdateAccResponse>
	{
		public override string GetMethodName()
		{
			return "Trusted2";
		}
	}

	public class UpdateAccRequest
	{
		[PropertyIndex(Index = 0)]
		public short Language { get; set; }

		[PropertyIndex(Index = 1)]
		public string CountryCode { get; set; }

		[PropertyIndex(Index = 2)]
		public string PhoneNumber { get; set; }

		[PropertyIndex(Index = 3)]
		public string Password { get; set; }

		[PropertyIndex(Index = 4)]
		public string Uuid { get; set; }

		[PropertyIndex(Index = 5)]
		public string Email { get; set; }

		[PropertyIndex(Index = 6)]
		public string Name { get; set; }

		/// <summary>
		/// ImageBase64 is text, so the image data grows by about a third once encoded.
		/// </summary>
		[PropertyIndex(Index = 7)]
		public string ImageBase64 { get; set; }

		[PropertyIndex(Index = 8)]
		public string Address { get; set; }
	}

	public class UpdateAccResponse
	{
		[PropertyIndex(Index = 0)]
		public byte Status { get; set; }

		[PropertyIndex(Index = 1)]
		public string Message { get; set; }
	}
}

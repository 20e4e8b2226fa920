/*
 * Pairs the fixed action name "Delete2" with a request of country code, phone number and password,
 * and a response of two byte fields, Status and Message; each class numbers its properties from 0.
 */
using Shared.Connect.Http.Core;
using System;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
	public class DeleteController : Http.Core.HttpAction<RemoveAccRequest, RemoveAccResponse>
	{
		public override string GetMethodName() {
			return "Delete2";
		}
	}

	public class RemoveAccRequest
	{
		[PropertyIndex(Index = 0)]
		public string CountryCode { get; set; }

		[PropertyIndex(Index = 1)]
		public string PhoneNumber { get; set; }

		[PropertyIndex(Index = 2)]
		public string Password { get; set; }
	}

	public class RemoveAccResponse
	{
		[PropertyIndex(Index = 0)]
		public byte Status { get; set; }
		[PropertyIndex(Index = 1)]
		public byte Message { get; set; }
	}
}

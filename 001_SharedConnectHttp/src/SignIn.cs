/*
 * Defines the "CustLogin" action, whose request sends only a phone number. The response returns a
 * code, message, time and reference, followed by activation values, lists of favourite and blocked
 * company ids, and the profile fields email, name, address and uuid, indexed 0 through 11.
 */
using System.Collections.Generic;
using Shared.Connect.Constant;
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
	public class SignInController : Http.Core.HttpAction<SignInRequest, SignInResponse>
	{
		public override string GetMethodName() {
			return "CustLogin";
		}
	}
	
	public class SignInRequest
	{
		[PropertyIndex(Index = 0)]
		public string PhoneNumber { get; set; }
	}

	public class SignInResponse
	{
		/// <summary>
		/// The first four response fields, Code through Reference, match RegisterResponse in type
		/// and index.
		/// </summary>
		[PropertyIndex(Index = 0)]
		public byte Code { get; set; }
		[PropertyIndex(Index = 1)]
		public string Message { get; set; }
		[PropertyIndex(Index = 2)]
		public long Time { get; set; }
		[PropertyIndex(Index = 3)]
		public string Reference { get; set; }
		[PropertyIndex(Index = 4)]
		public string CodeActive { get; set; }//mã MD5 mã Active
		[PropertyIndex(Index = 5)]
		public List<int> FavoriteCompanies { get; set; }
		[PropertyIndex(Index = 6)]
		public List<int> BlockCompanies { get; set; }
		[PropertyIndex(Index = 7)]
		public string ActiveCode { get; set; }//mã Active xác thực (file .aad)
		[PropertyIndex(Index = 8)]
		public string Email { get; set; }
		[PropertyIndex(Index = 9)]
		public string Name { get; set; }
		[PropertyIndex(Index = 10)]
		public string Address { get; set; }
		[PropertyIndex(Index = 11)]
		public string Uuid { get; set; }
	}
}

// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. The binary ([PropertyIndex]) account and member-card calls.
//
// Conventions chosen here (the real server's numbers are not known):
//   CustLogin  Code 0 = known account, 1 = new phone (not signed up yet), 2 = invalid phone number;
//              no phone at all -> empty reply (no result). A 4-digit one-time code (valid 5 minutes) is
//              sent by "SMS" (printed) on every sign-in and sign-up; the reply carries only its MD5
//              (CodeActive), never the code itself (ActiveCode stays null).
//   Register   Code 0 = stored, 1 = bad input (missing or invalid phone).
//   Validate   Status 1 = ok (the Password sent becomes the account's password; a phone with no
//              account gets one), 0 = wrong or expired code, 2 = no password given.
//   Trusted2   Status 1 = updated, 0 = wrong phone/password or an image that is not Base64.
//   Delete2    Status 1 = removed, 0 = not; Message 0 = removed, 1 = unknown account, 2 = wrong password.
//   CustGetCardDetail  Success / NotFound (no such card for this account) / Fail (wrong phone or
//              password); CardHistories newest first, Page counts from 1 (0 = 1), PageSize 0 = 10.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Shared.Connect.Constant;
using Shared.Connect.Http;

namespace TordeNex.Server
{
    public sealed partial class BackendServer
    {
        private const long CodeLifetimeMs = 5 * 60 * 1000;

        private void RegisterAccountApis()
        {
            Binary<SignInRequest, SignInResponse>("CustLogin", SignIn);
            Binary<RegisterRequest, RegisterResponse>("Register", (r, log) => Register(r, null, log));
            Binary<RegisterRequestV2, RegisterResponse>("RegisterV2", (r, log) => Register(r, r, log));
            Binary<ValidateRequest, ValidateResponse>("Validate", Validate);
            Binary<UpdateAccRequest, UpdateAccResponse>("Trusted2", UpdateAccount);
            Binary<RemoveAccRequest, RemoveAccResponse>("Delete2", RemoveAccount);
            Binary<MemberCardRequest, MemberCardResponse>("CustGetCardDetail", CardDetail);
        }

        private SignInResponse SignIn(SignInRequest r, CallLog log)
        {
            log.Who = r.PhoneNumber;
            if (string.IsNullOrWhiteSpace(r.PhoneNumber)) return null;
            var phone = NormalPhone(r.PhoneNumber);
            if (phone == null) return Refused(log, new SignInResponse { Code = 2, Message = "Invalid phone number", Time = Now });
            var code = SendCode(phone);
            _state.Accounts.TryGetValue(phone, out var account);
            log.Note = account != null ? "ok" : "new phone";
            return new SignInResponse
            {
                Code = (byte)(account != null ? 0 : 1), Message = account != null ? "Code sent" : "Not signed up yet; code sent",
                Time = Now, CodeActive = Md5(code), Reference = account?.Reference,
                FavoriteCompanies = account?.FavoriteCompanies, BlockCompanies = account?.BlockCompanies,
                Email = account?.Email, Name = account?.Name, Address = account?.Address, Uuid = account?.Uuid,
            };
        }

        private RegisterResponse Register(RegisterRequest r, RegisterRequestV2 v2, CallLog log)
        {
            log.Who = r.PhoneNumber;
            var phone = NormalPhone(r.PhoneNumber);
            if (phone == null) return Refused(log, new RegisterResponse { Code = 1, Message = "Phone number missing or invalid", Time = Now });
            if (!_state.Accounts.TryGetValue(phone, out var account))
                _state.Accounts[phone] = account = NewAccount(phone);
            account.Language = r.Language;
            account.Name = r.Name ?? account.Name;
            account.Email = r.Email ?? account.Email;
            account.Uuid = r.Uuid ?? account.Uuid;
            account.CountryCode = r.CountryCode ?? account.CountryCode;
            account.Title = r.Mrs ?? account.Title;
            account.ReferredBy = r.Reference ?? account.ReferredBy;
            if (v2 != null)
            {
                account.Address = v2.Address ?? account.Address;
                account.Device = string.Join(" ", new[] { v2.Manufacture, v2.Model, v2.VersionRelease, v2.Device, v2.NetworkOperatorName, v2.IMEI }
                    .Where(s => !string.IsNullOrWhiteSpace(s)));
            }
            SendCode(phone); // the sign-up is confirmed like a sign-in: by the SMS code (Validate)
            return new RegisterResponse { Code = 0, Message = "Registered; code sent", Time = Now, Reference = account.Reference };
        }

        private ValidateResponse Validate(ValidateRequest r, CallLog log)
        {
            log.Who = r.Phone;
            var phone = NormalPhone(r.Phone);
            if (phone == null || !_state.Codes.TryGetValue(phone, out var pending) || pending.Expires < Now
                || pending.Code != r.VerifyCode?.Trim())
                return Refused(log, new ValidateResponse { Status = 0 }, "wrong code");
            if (string.IsNullOrEmpty(r.Password)) return Refused(log, new ValidateResponse { Status = 2 }, "no password");
            _state.Codes.Remove(phone);
            if (!_state.Accounts.TryGetValue(phone, out var account))
                _state.Accounts[phone] = account = NewAccount(phone);
            account.PasswordHash = Sha256(r.Password);
            account.Uuid = r.Uuid ?? account.Uuid;
            account.CountryCode = r.CountryCode ?? account.CountryCode;
            _state.Save();
            return new ValidateResponse { Status = 1, Email = account.Email, Name = account.Name, Avartar = account.Avatar };
        }

        private UpdateAccResponse UpdateAccount(UpdateAccRequest r, CallLog log)
        {
            log.Who = r.PhoneNumber;
            var account = Authenticate(r.PhoneNumber, r.Password);
            if (account == null) return Refused(log, new UpdateAccResponse { Status = 0, Message = "Wrong phone number or password" });
            if (!string.IsNullOrEmpty(r.ImageBase64))
            {
                try { Convert.FromBase64String(r.ImageBase64); }
                catch (FormatException) { return Refused(log, new UpdateAccResponse { Status = 0, Message = "The image is not Base64" }); }
                account.Avatar = r.ImageBase64;
            }
            account.Name = r.Name ?? account.Name;
            account.Email = r.Email ?? account.Email;
            account.Address = r.Address ?? account.Address;
            account.Uuid = r.Uuid ?? account.Uuid;
            account.Language = r.Language;
            _state.Save();
            return new UpdateAccResponse { Status = 1, Message = "Updated" };
        }

        private RemoveAccResponse RemoveAccount(RemoveAccRequest r, CallLog log)
        {
            log.Who = r.PhoneNumber;
            var phone = NormalPhone(r.PhoneNumber);
            if (phone == null || !_state.Accounts.TryGetValue(phone, out var account))
                return Refused(log, new RemoveAccResponse { Status = 0, Message = 1 });
            if (account.PasswordHash == null || account.PasswordHash != Sha256(r.Password ?? ""))
                return Refused(log, new RemoveAccResponse { Status = 0, Message = 2 });
            _state.Accounts.Remove(phone);
            _state.Codes.Remove(phone);
            _state.Save();
            return new RemoveAccResponse { Status = 1, Message = 0 };
        }

        private MemberCardResponse CardDetail(MemberCardRequest r, CallLog log)
        {
            log.Who = r.Mobile;
            var account = Authenticate(r.Mobile, r.Password);
            if (account == null)
                return Refused(log, new MemberCardResponse { Status = CardPaymentStatus.Fail, Message = "Wrong phone number or password" });
            var card = _data.Cards.FirstOrDefault(c => string.Equals(c.Serial, r.Serial?.Trim(), StringComparison.OrdinalIgnoreCase)
                                                       && NormalPhone(c.OwnerPhone) == account.Phone);
            if (card == null)
                return Refused(log, new MemberCardResponse { Status = CardPaymentStatus.NotFound, Message = "No such card for this account" });

            var balance = card.OpeningBalance;
            var rows = card.Transactions.OrderBy(t => t.Time).Select(t =>
            {
                balance += t.Status switch { CardStatus.Paid => -t.Money, CardStatus.Fail => 0, _ => t.Money };
                return new HistoryPaymentCard { TotalMoney = balance, Money = t.Money, Time = t.Time, Note = t.Note,
                    DriverName = t.DriverName, VehiclePlate = t.VehiclePlate, Status = t.Status };
            }).ToList();
            rows.Reverse();
            var size = r.PageSize > 0 ? r.PageSize : 10;
            var page = Math.Max(1, r.Page);
            log.Note = $"card {card.Serial}, page {page}";
            return new MemberCardResponse
            {
                Status = CardPaymentStatus.Success,
                Message = "OK",
                CardDetail = new MemberCardModel { Serial = card.Serial, Name = card.Name, TotalMoney = balance, Point = card.Point },
                CardHistories = rows.Skip((page - 1) * size).Take(size).ToList(),
            };
        }

        private static T Refused<T>(CallLog log, T reply, string note = "refused")
        {
            log.Note = note;
            return reply;
        }

        private Account NewAccount(string phone) => new Account
        {
            Phone = phone, CreatedTime = Now, Reference = "TN" + phone.Substring(Math.Max(0, phone.Length - 6)),
        };

        /// <summary>Makes a new one-time code for the phone, keeps it and "sends" it (prints the SMS).</summary>
        private string SendCode(string phone)
        {
            var code = RandomNumberGenerator.GetInt32(0, 10000).ToString("D4");
            _state.Codes[phone] = new PendingCode { Code = code, Expires = Now + CodeLifetimeMs };
            var text = $"TAXISERVICE: your TordeNex code is {code}"; // the app reads a code SMS by its keyword
            _state.Sms[phone] = text;
            _state.Save();
            Console.WriteLine($"SMS to {phone}: {text}");
            return code;
        }

        /// <summary>The account when the phone is known and the password is the one set by Validate; else null.</summary>
        private Account Authenticate(string phone, string password)
        {
            var key = NormalPhone(phone);
            return key != null && _state.Accounts.TryGetValue(key, out var account) && account.PasswordHash != null
                   && account.PasswordHash == Sha256(password ?? "") ? account : null;
        }

        /// <summary>Digits only (spaces, dots and dashes dropped, +84 read as 0); null when not 8-15 digits.</summary>
        private static string NormalPhone(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) return null;
            var phone = Regex.Replace(raw.Trim(), @"[\s.\-]", "");
            if (phone.StartsWith("+84")) phone = "0" + phone.Substring(3);
            return Regex.IsMatch(phone, @"^\d{8,15}$") ? phone : null;
        }

        private static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        private static string Sha256(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }
}

namespace Shared.Business.Config
{
    /// <summary>
    /// Which fields the sign-up and profile forms show (Is*) and require (IsRequired*); IsSignup =
    /// new users may sign up. TimeWaitSms = seconds before a new sign-in code may be asked for.
    /// </summary>
    public class AccountConfig
    {
        public bool IsSignup { get; set; } = true;
        public bool IsName { get; set; }
        public bool IsRequiredName { get; set; }
        public bool IsEmail { get; set; }
        public bool IsRequiredEmail { get; set; }
        public bool IsDob { get; set; }
        public bool IsRequiredDob { get; set; }
        public bool IsAddress { get; set; }
        public bool IsRequiredAddress { get; set; }
        public bool IsGender { get; set; }
        public bool IsMrs { get; set; }
        public bool IsReference { get; set; }
        public int TimeWaitSms { get; set; } = 60;
    }
}

/// <summary>
/// Holds the legal and subscription page addresses as mutable static strings that any code can
/// reassign.
/// </summary>
public static class Urls
{
    public static string TermsOfUseUrl = "http://www.veltano.com/terms-of-use/";
    public static string PrivacyPolicyUrl = "http://www.veltano.com/privacy-policy/";
    public static string AutoRenewableSubscriptionPageUrl = "https://www.veltano.com/auto-renewable-subscription-dictator-android/";
}

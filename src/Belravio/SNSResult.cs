namespace Belravio
{
    /// <summary>
    /// Results of a post, in the order of the codes "0" to "3" that the native side sends.
    /// </summary>
    public enum SNSResult
    {
        Done,
        Cancelled,
        NotAccount,
        NoIntentApp
    }
}

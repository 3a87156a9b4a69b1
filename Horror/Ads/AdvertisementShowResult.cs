/*
 * The outcome of showing an advertisement: finished, skipped or failed.
 */
namespace Horror.Ads
{
    public enum AdvertisementShowResult
    {
        Finished,
        Skipped,
        Failed
    }
}

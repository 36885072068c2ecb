namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        /// <summary>
        /// Unknown is the default, since its value is 0.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}

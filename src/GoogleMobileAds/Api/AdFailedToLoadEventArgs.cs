namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Represents that state when an ad fails to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; set; }
    }
}

/*
 * Event arguments carrying the message for a failed ad load.
 */
namespace GoogleMobileAds.Api
{
  using System;

  public class AdFailedToLoadEventArgs : EventArgs
  {
    public AdFailedToLoadEventArgs()
    {
    }

    public string Message { get; set; }
  }
}

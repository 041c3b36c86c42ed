/*
 * Fetches a screenshot JPEG from the monitored player's base URL and returns it Base64-encoded, or
 * a 1x1 blank JPEG if the fetch throws.
 */
using System;
using System.Drawing;
using System.IO;
using ConfigModuleUtilsLibrary;
using Unity;

namespace LiveViewModuleLibrary
{
  public class LiveViewModule
  {
    [Dependency]
    public IHttpService ImageService { get; set; }
    
    [Dependency]
    public IPlayerLiveMonitor PlayerLiveMonitor { get; set; }
    
    [Dependency]
    public ITimeService TimeService { get; set; }
    
    private static string GetEmptyBitmapString()
    {
      var str = new MemoryStream();
      new Bitmap(1, 1).Save(str, System.Drawing.Imaging.ImageFormat.Jpeg);
      return Convert.ToBase64String(str.ToArray());
    }
    
    public string GetScreenshot(string args)
    {
      // Built outside the try, so a malformed base URL throws to the caller instead of yielding
      // the blank image.
      var uri = new Uri(GetScreenshotUri());
      try
      {
        var bytes = ImageService.RetrieveUri(uri);
        return Convert.ToBase64String(bytes);
      }
      catch(Exception)
      {
        return GetEmptyBitmapString();
      }
    }

    private string GetScreenshotUri()
    {
      // The tick count makes each request URL differ, so a cache cannot return an earlier
      // screenshot.
      return string.Format("{0}screenshot.jpg?nocache={1}", PlayerLiveMonitor.BaseUrl, TimeService.Now().Ticks);
    }
  }
}

/*
 * Holds an Android app update record: the APK URL, whether to update now or force it, and when it
 * was last checked. Version reads the version from the URL folder that holds the APK, and
 * NeedUpdate reports whether more than an hour has passed since LastUpdate.
 */
using System;

namespace Stemplingsur_Weblogg.Models
{
    public class ApkVersion
    {
        public bool UpdateNow { get; set; }
        public bool Force { get; set; }
        public string ApkUrl { get; set; }
        public DateTime LastUpdate { get; set; }
        public string Version
        {
            get
            {
                string ver = "0.0.0.";
                if (!string.IsNullOrEmpty(ApkUrl))
                {
                    // Takes the last path segment before the file name, e.g.
                    // ".../apk/1.2.3/app.apk" gives "1.2.3". A URL with no slash makes Substring
                    // throw.
                    int lastSlash = ApkUrl.LastIndexOf('/');
                    int start = ApkUrl.Substring(0, lastSlash).LastIndexOf('/') + 1;
                    int length = lastSlash - start;
                    ver = ApkUrl.Substring(start, length);
                }
                // With no URL the fallback "0.0.0." is returned, trailing dot included.
                return "Android versjon : " + ver;
            }
        }
        public bool NeedUpdate {
            get {
                bool retVal = true;
                var elapsed = DateTime.Now - LastUpdate;
                // Exactly one hour still counts as fresh; an unset LastUpdate (DateTime.MinValue)
                // gives a huge elapsed time, so true.
                if (elapsed.TotalHours > 1)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }

                return retVal;
            }
        }
    }
}

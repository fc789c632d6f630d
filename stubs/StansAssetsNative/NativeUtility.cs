// Stand-in for the native utilities of Android Native and iOS Native (locale, local notifications): the
// locale is this machine's culture; local notifications are accepted and never shown.
using System;
using System.Globalization;
using SA.Common.Pattern;

public class AN_Locale
{
    public string CountryCode;
    public string DisplayCountry;
    public string LanguageCode;
    public string DisplayLanguage;
}

public class ISN_Locale
{
    public string CountryCode;
    public string DisplayCountry;
    public string LanguageCode;
    public string DisplayLanguage;
}

public class AndroidNativeUtility : Singleton<AndroidNativeUtility>
{
    public static event Action<AN_Locale> LocaleInfoLoaded = delegate { };

    public void LoadLocaleInfo()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        string country = "US";
        try
        {
            country = new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
        catch (ArgumentException)
        {
        }
        // DisplayCountry repeats the two-letter code rather than a country name, unlike Android's
        // locale, which gives a display name.
        LocaleInfoLoaded(new AN_Locale
        {
            CountryCode = country,
            DisplayCountry = country,
            LanguageCode = culture.TwoLetterISOLanguageName,
            DisplayLanguage = culture.EnglishName,
        });
    }
}

public class IOSNativeUtility : Singleton<IOSNativeUtility>
{
    public static event Action<ISN_Locale> OnLocaleLoaded = delegate { };
}

public class AndroidNotificationBuilder
{
    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id;
        Title = title;
        Message = message;
        Time = time;
    }

    public int Id { get; private set; }
    public string Title { get; private set; }
    public string Message { get; private set; }
    public int Time { get; private set; }
    public bool Vibration { get; private set; }
    public bool Silent { get; private set; }

    public void SetVibration(bool vibration)
    {
        Vibration = vibration;
    }

    public void SetSilentNotification()
    {
        Silent = true;
    }
}

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
    public event Action<int> OnNotificationIdLoaded = delegate { };

    public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        // Schedules nothing and only hands back the builder's id, where Android Native posts a
        // real notification.
        return builder.Id;
    }

    public void CancelLocalNotification(int id, bool clearFromPrefs) { }
}

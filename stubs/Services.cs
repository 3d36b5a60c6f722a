// Stand-ins for two outside services: the analytics backend (Analytics) and the privacy consent
// service (GDPR). Neither is reached from here; each prints what it received.
using System;
using System.Collections.Generic;
using System.Linq;

public class Analytics
{
    public void TrackEvent(string eventName, Dictionary<string, string> eventData) =>
        Console.WriteLine("[Analytics] " + eventName + " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
}

public class GDPR
{
    public void ShowPrivacyPolicySettings() => Console.WriteLine("[GDPR] privacy policy settings shown");
}

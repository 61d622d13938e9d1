using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class ModuleEventRouter
{
    public static void RouteListToDrm(List<string> levels)
    {
        if ((levels.ToArray()).AreAllValidIds())
        {
            MetricsSink.SendPlayer(levels.FromStringToListGuid());
        }
    }

    public static void RouteListToDrn(List<string> levels)
    {
        if (levels.ToArray().AreAllValidIds())
            MetricsSink.SendGameStart(levels.FromStringToListGuid());
    }

    public static void RouteListToDro(List<string> levels)
    {
        if ((levels.ToArray()).AreAllValidIds())
        {
            MetricsSink.SendGameFinish(levels.FromStringToListGuid());
        }
    }

    public static void RouteListToDrp(List<string> levels)
    {
        if ((levels.ToArray()).AreAllValidIds())
        {            
            MetricsSink.SendLevelFinish(levels.FromStringToListGuid());
        }
    }

    public static void RouteListToDrq(List<string> levels)
    {
        if ((levels.ToArray()).AreAllValidIds())
        {
            MetricsSink.SendLevelFail(levels.FromStringToListGuid());
        }
    }

    public static void RouteFlagToDsk(bool on)
    {
        MetricsSink.SetSoundOn(on);
    }

    public static void RouteFlagToDsl(bool on)
    {
        MetricsSink.SetMusicOn(on);
    }

    public static void RouteTextToDsm(string ageGroup)
    {
        MetricsSink.SetAgeGroup(ageGroup);
    }

    public static void RouteGenderName(Gender sex)
    {
        switch (sex)
        {
            case (Gender.male):
                MetricsSink.SetSex(Gender.male.ToString());
                break;

            case (Gender.female):
                MetricsSink.SetSex(Gender.female.ToString());
                break;
        }
    }

    public static void RouteCount(int id)
    {        
        MetricsSink.SetOwnerId(id);
    }

    public static void RouteTextToDsa(string language_code)
    {
        MetricsSink.SetLanguage(language_code);
    }

    public static void RouteTextToDsb(string game_name)
    {
        MetricsSink.SetGameName(game_name);
    }

    public static void RouteTextToDsc(string release_version)
    {
        MetricsSink.SetReleaseVersion(release_version);
    }
}

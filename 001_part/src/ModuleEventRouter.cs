/*
 * Forwards game events and player settings to MetricsSink. Id lists pass only when every id is
 * valid, and they are converted to Guid lists first. The setting calls forward their values
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class ModuleEventRouter
{
    public static void RoutePlayer(List<string> ids)
    {
        // When any id fails the check, the event is dropped silently; a null list throws on
        // ToArray.
        if ((ids.ToArray()).AreAllValidIds())
        {
            MetricsSink.SendPlayer(ids.FromStringToListGuid());
        }
    }

    public static void RouteGameStart(List<string> ids)
    {
        if (ids.ToArray().AreAllValidIds())
            MetricsSink.SendGameStart(ids.FromStringToListGuid());
    }

    public static void RouteGameFinish(List<string> ids)
    {
        if ((ids.ToArray()).AreAllValidIds())
        {
            MetricsSink.SendGameFinish(ids.FromStringToListGuid());
        }
    }

    public static void RouteLevelFinish(List<string> ids)
    {
        if ((ids.ToArray()).AreAllValidIds())
        {            
            MetricsSink.SendLevelFinish(ids.FromStringToListGuid());
        }
    }

    public static void RouteLevelFail(List<string> ids)
    {
        if ((ids.ToArray()).AreAllValidIds())
        {
            MetricsSink.SendLevelFail(ids.FromStringToListGuid());
        }
    }

    /// <summary>
    /// Sound and music flags are set separately, with no validation.
    /// </summary>
    public static void RouteSoundOn(bool on)
    {
        MetricsSink.SetSoundOn(on);
    }

    public static void RouteMusicOn(bool on)
    {
        MetricsSink.SetMusicOn(on);
    }

    public static void RouteAgeGroup(string ageGroup)
    {
        MetricsSink.SetAgeGroup(ageGroup);
    }

    /// <summary>
    /// Only male and female are forwarded, as their enum names; any other value sends nothing.
    /// </summary>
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

    public static void RouteOwnerId(int id)
    {        
        MetricsSink.SetOwnerId(id);
    }

    public static void RouteLanguage(string language_code)
    {
        MetricsSink.SetLanguage(language_code);
    }

    public static void RouteGameName(string game_name)
    {
        MetricsSink.SetGameName(game_name);
    }

    public static void RouteReleaseVersion(string release_version)
    {
        MetricsSink.SetReleaseVersion(release_version);
    }
}

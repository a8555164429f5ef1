/*
 * Holds lifetime play statistics and copies them to and from PlayerPrefs, using a "Stats" key to
 * mark that a set has been saved.
 */
using System;
using UnityEngine;

public class GameStats
{
    public double TimePlayed = 0;
    public int HeroesRecruited = 0;
    public int HeroesKilled = 0;
    public int QuestsCompleted = 0;
    public int TreasureFound = 0;
    public int MonstersKilled = 0;
    public GameStats()
    {
    }
    
    public void Read()
    {
        if ( PlayerPrefs.HasKey( "Stats" ) )
        {
            // Time comes back in whole seconds, e.g. 3725.8 s saved as 1 h 2 m 5 s reads back as
            // 3725.
            TimePlayed = new TimeSpan( PlayerPrefs.GetInt("HoursPlayed"), PlayerPrefs.GetInt("MinutesPlayed"), PlayerPrefs.GetInt("SecondsPlayed")).TotalSeconds;
            HeroesRecruited = PlayerPrefs.GetInt("NumHeroesRecruited");
            HeroesKilled = PlayerPrefs.GetInt("NumHeroDeaths");
            QuestsCompleted = PlayerPrefs.GetInt("NumQuestsCompleted");
            TreasureFound = PlayerPrefs.GetInt("NumTreasuresFound");
            MonstersKilled = PlayerPrefs.GetInt("NumMonstersKilled");
        }
    }
    
    public void Write()
    {
        PlayerPrefs.SetInt( "Stats", 1 );
        TimeSpan time = TimeSpan.FromSeconds(TimePlayed);
        // Total hours are stored, so days fold into hours, e.g. 90000 s is saved as 25 h 0 m 0 s.
        PlayerPrefs.SetInt("HoursPlayed", (int)time.TotalHours);
        PlayerPrefs.SetInt("MinutesPlayed", time.Minutes);
        PlayerPrefs.SetInt("SecondsPlayed", time.Seconds);
        
        PlayerPrefs.SetInt("NumHeroesRecruited", HeroesRecruited);
        PlayerPrefs.SetInt("NumHeroDeaths", HeroesKilled);
        PlayerPrefs.SetInt("NumQuestsCompleted", QuestsCompleted);
        PlayerPrefs.SetInt("NumTreasuresFound", TreasureFound);
        PlayerPrefs.SetInt("NumMonstersKilled", MonstersKilled);

    }
}

/*
 * Keeps one lazily created shared object that, after platform sign-in succeeds, asks the social
 * platform for the player's achievements, and exposes game settings and records stored in
 * PlayerPrefs. Each persisted property returns a default when its key is absent, and each setter
 * writes the value and saves at once. The achievement callback does nothing here but is virtual.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class SocialGame{
	
	[System.NonSerialized]
	private static SocialGame instance;
	
	/*----------------------------------ACHIEVEMENTS-------------------------------*/
	
	private bool HAS_SHOOTER_ACH = false;
	
	private string BLOOD_KEY = "redBlood";
	private string ENDLESSSCORE_KEY = "endlessScore";
	private string ENDLESSTIME_KEY = "endlessTime";
	
	private string TOTALTIME_KEY = "totalTime";
	
	private string REACHEDLEVEL_KEY = "reachedLevel";
	
	private SocialGame(){
	}
	
	/// <summary>
	/// The object is built on the first call, and every later call returns that same object.
	/// </summary>
	public static SocialGame GetInstance(){
		if(instance == null)
			instance = new SocialGame();
		
		return instance;
	}
	
	public virtual void ProcessAuthentication(bool success)
     {
         if (success) {
             GeneralSettings.Log("Authenticated, checking achievements");
			 
			 // The virtual handler is passed as the callback, so an override receives the loaded
			 // achievements.
			 Social.LoadAchievements(ProcessLoadedAchievements);
			 
             }
         else {
             GeneralSettings.Log("Failed to authenticate");
         }
     }
 
	public virtual void ProcessLoadedAchievements (IAchievement[] achievements) {
	}

 	/*-------------------------------ACHIEVEMENTS METHODS------------------------------*/
	private bool HasShooterAchievement{
		get{
			return false;
		}
	}
	
	/*---------------------------------PERSISTED SETTINGS-----------------------------*/
	
	public virtual bool IsRedBloodEnabled{
		get{
				// With no stored key, red blood counts as enabled; a stored 1 reads true, and any
				// other number reads false.
				if(!PlayerPrefs.HasKey(BLOOD_KEY))
					return true;
				return PlayerPrefs.GetInt(BLOOD_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(BLOOD_KEY, activateValue);
				// Saving right after each write keeps the value even if the game quits abruptly.
				PlayerPrefs.Save();
			}
	}
	
	public virtual int EndlessHighscore{
		get{
				if(!PlayerPrefs.HasKey(ENDLESSSCORE_KEY))
					return 0;
				
				return PlayerPrefs.GetInt(ENDLESSSCORE_KEY);
			}
		set{
				// The setter overwrites whatever is stored without comparing, so the caller must
				// check that the new score is higher.
				PlayerPrefs.SetInt(ENDLESSSCORE_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual int EndlessHighSurvivalTime{
		get{
				if(!PlayerPrefs.HasKey(ENDLESSTIME_KEY))
					return 0;
				
				return PlayerPrefs.GetInt(ENDLESSTIME_KEY);
			}
		set{
				PlayerPrefs.SetInt(ENDLESSTIME_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual int TotalTimePlayed{
		get{
				if(!PlayerPrefs.HasKey(TOTALTIME_KEY))
					return 0;
				return PlayerPrefs.GetInt(TOTALTIME_KEY);
			}
		set{
				PlayerPrefs.SetInt(TOTALTIME_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual int MaxLevelReached{
		get{
				if(!PlayerPrefs.HasKey(REACHEDLEVEL_KEY))
					return 1;
				return PlayerPrefs.GetInt(REACHEDLEVEL_KEY);
			}
		set{
				
				PlayerPrefs.SetInt(REACHEDLEVEL_KEY, value);
				PlayerPrefs.Save();
			}
	}
}

using System;

[Serializable]
public class SurvivalLevelController: LevelController {
  public override void Init() {
    float min = UnityEngine.Mathf.Floor(suvivalTime / 60);
    float sec = UnityEngine.Mathf.Floor(suvivalTime - (min * 60));
    // Formats the survival time as minutes:seconds with two-digit seconds, e.g. 125 gives min 2
    // and sec 5, shown as "2:05".
    string strSec = sec >= 10 ? ((min) + ":" + sec) : ((min) + ":0" + sec);
    this.l18n = this.GetComponent(typeof(L18n)) as L18n;
    player.Notify(this.l18n.Get("Level") + " " + level);
    player.Notify(this.l18n.Get("Survive until") + " " + strSec);
    player.levelIsSurvival = true;
    player.hudSurviveTimeEnabled = true;
    // Starts the once-per-second progress bar updates, first after one second.
    this.InvokeRepeating("UpdateProgressBar", 1, 1);
  }
  public override void UpdateProgressBar() {
    // Adds one second's share per call, so the bar fills over suvivalTime seconds.
    progressBar.sliderValue = (progressBar.sliderValue + (1 / suvivalTime));
  }
  public override void Update() {
    if ((!(UnityEngine.Time.timeSinceLevelLoad < suvivalTime))) {
      player.Win(nextLevel, level);
    }
  }
}

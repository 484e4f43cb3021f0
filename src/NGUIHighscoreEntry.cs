/*
 * Writes one highscore row from a ScoresRunDTO into six optional labels. SetContent formats the
 * values, and for a null DTO it falls back to SetEmptyContent, which puts "-" into every label;
 * labels that are not assigned are skipped.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class NGUIHighscoreEntry : MonoBehaviour {

    protected static readonly Logger log = new Logger(typeof(NGUIHighscoreEntry));

    public UILabel labelRank;
    public UILabel labelLVL;
    public UILabel labelName;
    public UILabel labelDistance;
    public UILabel labelLandings;
    public UILabel labelDeaths;
  
    public void SetContent(ScoresRunDTO scoresRunDTO, bool isTop3Entry = false) {
        if (scoresRunDTO != null) {
            SetTextIfNotNull(labelRank,     scoresRunDTO.Rank.ToString());
            string playerLevelText = scoresRunDTO.PlayerLevel.ToString();
            if (isTop3Entry) {
                // Top-three rows prepend the localized level prefix, so level 12 shows as the
                // prefix, a space, then "12".
                playerLevelText = Loca.Get("PlayerLevel.LevelPrefix") + " " + playerLevelText;
            }

            SetTextIfNotNull(labelLVL, playerLevelText);
            SetTextIfNotNull(labelName,     scoresRunDTO.Player.ToString());
            // Meters are floored, so 153.9 shows as "153".
            SetTextIfNotNull(labelDistance, Mathf.FloorToInt(scoresRunDTO.Meters).ToString());
            // Counts of zero or less show "-" instead of a number, here and for deaths below.
            string landings = (scoresRunDTO.Landings > 0) ? scoresRunDTO.Landings.ToString() : "-";
            string deaths = (scoresRunDTO.Deaths > 0) ? scoresRunDTO.Deaths.ToString() : "-";
            SetTextIfNotNull(labelLandings, landings);
            SetTextIfNotNull(labelDeaths,   deaths);
        }
        else {
            log.Warn(Logger.User.Fendario, "scoresRunDTO == null");
            SetEmptyContent();
        }
    }

    public void SetEmptyContent() {
        SetTextIfNotNull(labelRank, "-");
        SetTextIfNotNull(labelLVL, "-");
        SetTextIfNotNull(labelName, "-");
        SetTextIfNotNull(labelDistance, "-");
        SetTextIfNotNull(labelLandings, "-");
        SetTextIfNotNull(labelDeaths, "-");
    }


    private void SetTextIfNotNull(UILabel label, string text) {
        if (label != null) {
            label.text = text;
        }
    }
}

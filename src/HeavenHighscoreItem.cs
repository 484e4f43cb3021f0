/*
 * One highscore row. Setting RankAndUserString or Meters stores the value and writes it straight
 * to its label, and EnableHighlighting toggles the highlight sprite when one is assigned.
 * HighscoreEntry and Character are only stored here.
 */
using UnityEngine;

public class HeavenHighscoreItem: MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelMeters;
	public UISprite spriteHighlight;
	
	private HighscoreEntries.HighscoreEntry highscoreEntry;
	public HighscoreEntries.HighscoreEntry HighscoreEntry {
		get {
			return this.highscoreEntry;
		}
		set {
			this.highscoreEntry = value;
		}
	}
	
	private Character character;
	public Character Character {
		get {
			return this.character;
		}
		set {
			this.character = value;
		}
	}
	
	private bool enableHighlighting;
	public bool EnableHighlighting {
		get {
			return this.enableHighlighting;
		}
		set {
			this.enableHighlighting = value;
			if (this.spriteHighlight != null) {
				this.spriteHighlight.gameObject.SetActive(value);
			}
		}
	}
	
	private string rankAndUserString = string.Empty;
	public string RankAndUserString {
		get {
			return rankAndUserString;
		}
		set {
			rankAndUserString = value;
			this.labelName.text = value;
		}
	}
	
	private int meters;
	public int Meters {
		get {
			return meters;
		}
		set {
			meters = value;
			// Shows whole metres with an "m" suffix, e.g. 1250 becomes "1250m".
			this.labelMeters.text = value.ToString() + "m";
		}
	}
}

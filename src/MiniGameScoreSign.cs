/*
 * At start, shows the saved mini-game highscore on this object's TextMesh, or a localized prompt
 * when no score is above zero.
 */
using UnityEngine;

public class MiniGameScoreSign : MonoBehaviour
{
	public void Start()
	{
		TextMesh textMesh = this.gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		
		int highscoreValue = PlayerProgress.GetMiniGameHighscore();
		if (highscoreValue > 0)
		{
			textMesh.text = highscoreValue.ToString();
		}
		else
		{
			textMesh.text = Loca.Get("MainMenu.MiniGame.Push");
		}
	}
}

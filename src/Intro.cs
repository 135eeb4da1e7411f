/*
 * Title panel whose play button sends players to the comic strip while the stored comic flag is 0,
 * and otherwise to the main menu.
 */
using UnityEngine;

public class Intro : PanelBase
{
	public void ClickPlay()
	{
		if (PlayerPrefs.GetInt(Config.comicKey, 0) == 0)
		{
			GameManager.Instance.ToComicStrip();
		}
		else
		{
			GameManager.Instance.ToMainMenu();
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
		base.gameObject.SetActive(false);
	}
}

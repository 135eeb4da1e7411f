/*
 * Pause popup whose buttons resume the run, restart it, or stop it and return to the main menu
 * with the start-screen music. While enabled it subscribes ContinueGameplay to the Android back
 * event. It removes that subscription on disable, so back presses resume play only while this
 * popup is active.
 */
using UnityEngine;

public class Pause : PopupBase
{
	public void ClickContinue()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
		Hide();
		ContinueGameplay();
	}

	public void ClickMainMenu()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
		SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMClip(BGM.startscreen);
		// The menu is entered before gameplay is stopped.
		GameManager.Instance.ToMainMenu();
		GameplayManager.Instance.StopGame();
	}

	public void ClickRestart()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
		Hide();
		RestartGameplay();
	}

	private void OnEnable()
	{
		clickAndroidBack += ContinueGameplay;
	}

	private void OnDisable()
	{
		clickAndroidBack -= ContinueGameplay;
	}

	private void ContinueGameplay()
	{
		GameplayManager.Instance.GetGameplay().ResumeGame();
	}
	private void RestartGameplay()
	{
		// Before the restart, the time scale goes back to normal speed and the shared popup dimmer
		// is turned off.
		Time.timeScale = 1;
		SingletonMonoBehaviour<UIManager>.Instance.PopUpDimmer.SetActive(false);
		GameManager.Instance.Restart();
	}
}

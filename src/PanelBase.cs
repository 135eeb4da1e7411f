using UnityEngine;

/// <summary>
/// Full-screen panel (Intro, MainMenu, GameplayUI); UIManager builds panels inactive, so showing
/// and hiding is activation alone.
/// </summary>
public class PanelBase : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}

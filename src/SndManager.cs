using UnityEngine;

/// <summary>
/// Scene sound hub: each Play… call plays its own AudioSource; themes are picked by THEME_TYPE,
/// start only while music is on in the save, and are stopped with ThemeSilence.
/// </summary>
public class SndManager : MonoBehaviourSingleton<SndManager>
{
	public enum THEME_TYPE
	{
		INTRO,
		INTRO_MUSIC,
		MENU
	}

	[Header("THEMES")]
	public AudioSource themeIntro;
	public AudioSource themeIntroMusic;
	public AudioSource themeMenu;

	[Header("SOUNDS")]
	public AudioSource tapButton;
	public AudioSource collectCell;
	public AudioSource skillTeleport;
	public AudioSource bagDiamond;
	public AudioSource bagMoney;
	public AudioSource moneySnd;
	public AudioSource payDiamonds;
	public AudioSource gameWin;
	public AudioSource fireLight;
	public AudioSource tornado;
	/// <summary>
	/// One source per star, in order: PlayStar(1) plays the first.
	/// </summary>
	public AudioSource[] stars = new AudioSource[3];

	AudioSource GetTheme(THEME_TYPE type)
	{
		switch (type)
		{
		case THEME_TYPE.INTRO:       return themeIntro;
		case THEME_TYPE.INTRO_MUSIC: return themeIntroMusic;
		default:                     return themeMenu;
		}
	}

	/// <summary>
	/// Sets the theme's volume and starts it unless it is already playing; nothing plays while
	/// music is switched off.
	/// </summary>
	public void PlayTheme(THEME_TYPE type, float volume)
	{
		if (!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.Music)
		{
			return;
		}

		AudioSource theme = GetTheme(type);
		theme.volume = volume;
		if (!theme.isPlaying)
		{
			theme.Play();
		}
	}

	public void ThemeSilence(THEME_TYPE type)
	{
		GetTheme(type).Stop();
	}

	public void PlayTapButton()     { tapButton.Play(); }
	public void PlayCollectCell()   { collectCell.Play(); }
	public void PlaySkillTeleport() { skillTeleport.Play(); }
	public void PlayBagDiamond()    { bagDiamond.Play(); }
	public void PlayBagMoney()      { bagMoney.Play(); }
	public void PlayMoneySnd()      { moneySnd.Play(); }
	public void PlayPayDiamonds()   { payDiamonds.Play(); }
	public void PlayGameWin()       { gameWin.Play(); }
	public void PlayFireLight()     { fireLight.Play(); }
	public void PlayTornado()       { tornado.Play(); }

	/// <summary>
	/// Star number 1..3, as the win screen counts them.
	/// </summary>
	public void PlayStar(int star)
	{
		stars[star - 1].Play();
	}
}

using UnityEngine;

/// <summary>
/// Cross-promotion panel: shows the promo picture AdsManager downloaded; closing it or tapping the
/// picture hands back to AdsManager with the reward flag given at Show (a tap also opens the link).
/// </summary>
public class BrinenexAd : MonoBehaviour
{
	public UI2DSprite adImage;

	private bool reward;

	public void Show(Sprite sprite, bool withReward)
	{
		reward = withReward;
		adImage.sprite2D = sprite;
		gameObject.SetActive(true);

		HardwareButtonService.AddListener(OnClose);
	}

	public void OnClickAd()
	{
		Close(true);
	}

	public void OnClose()
	{
		Close(false);
	}

	void Close(bool openURL)
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		HardwareButtonService.RemoveListener(OnClose);
		gameObject.SetActive(false);

		ASingleton<AdsManager>.Instance.BackFromBrinenexAd(reward, openURL);
	}
}

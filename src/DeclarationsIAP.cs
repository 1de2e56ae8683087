/// <summary>
/// Store product ids: each diamond pack has a normal id and a cheaper VIP id sold to subscribers,
/// plus the VIP subscription itself.
/// </summary>
public static class DeclarationsIAP
{
	public const string IAP_MEDIUMPACK     = "diamonds_medium";
	public const string IAP_BIGPACK        = "diamonds_big";
	public const string IAP_XXLPACK        = "diamonds_xxl";

	public const string IAP_MEDIUMPACK_VIP = "diamonds_medium_vip";
	public const string IAP_BIGPACK_VIP    = "diamonds_big_vip";
	public const string IAP_XXLPACK_VIP    = "diamonds_xxl_vip";

	public const string IAP_SUBSCRIPTION   = "vip_subscription";
}

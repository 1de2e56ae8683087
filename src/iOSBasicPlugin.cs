/*
 * Reports whether any form of network reachability is available.
 */
using UnityEngine;

public class iOSBasicPlugin 
{
	public static bool IsInternet()
	{
		bool res = (Application.internetReachability == NetworkReachability.NotReachable) == false;
		return res;
	}
}

// Stand-in for the GBNHZshow ad plug-in: there is no ad service here, so ShowNow only logs.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
	public void ShowNow()
	{
		Debug.Log("GBNHZshow: an ad would show now");
	}
}

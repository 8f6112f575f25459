// Stand-in for the NGUI toolkit: the label and sprite widgets keep what the scripts set on them
// for the host to show; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public int maxLineCount, lineWidth;
	public bool shrinkToFit;
}

public class UISprite : MonoBehaviour
{
	public float alpha = 1;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go) go.SetActive(state);
	}
}

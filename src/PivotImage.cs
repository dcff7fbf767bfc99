using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image shown round its pivot
/// </summary>
[RequireComponent(typeof(Image))]
public class PivotImage : MonoBehaviour
{
	public Sprite Sprite
	{
		set { GetComponent<Image>().sprite = value; }
	}
}

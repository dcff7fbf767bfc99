using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A power-up in the HUD, with its price in flowers
/// </summary>
public class PowerUpButton : MonoBehaviour
{
	[SerializeField]
	private Text priceText;

	[SerializeField]
	private Color affordableColor = Color.white;

	[SerializeField]
	private Color unaffordableColor = Color.red;

	public void Reset(int price, bool affordable)
	{
		priceText.text = price.ToString();
		priceText.color = affordable ? affordableColor : unaffordableColor;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

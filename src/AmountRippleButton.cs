using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ripple button with an amount (a price) that shows whether it is affordable
/// </summary>
public class AmountRippleButton : RippleButton
{
	[SerializeField]
	private Text amountText;

	[SerializeField]
	private Color affordableColor = Color.white;

	[SerializeField]
	private Color unaffordableColor = Color.red;

	public string Amount
	{
		set { amountText.text = value; }
	}

	public bool Affordable
	{
		set { amountText.color = value ? affordableColor : unaffordableColor; }
	}
}

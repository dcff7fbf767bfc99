/*
 * Holds one numeric setting shown as a UI row: Start labels the row with the object's name, and
 * every write to Value, including the step buttons, refreshes the value text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Param : MonoBehaviour
{
    public float increaseAmount;
    public Text titleText;
    public Text valueText;

    float paramValue;

    void Start()
    {
        if (titleText != null)
        {
            titleText.text = this.gameObject.name;
            titleText.horizontalOverflow = HorizontalWrapMode.Overflow;
            titleText.rectTransform.sizeDelta = titleText.rectTransform.sizeDelta.SetX(200);
        }
    }

    public float Value
    {
        get
        {
            return paramValue;
        }
        set
        {
            paramValue = value;
            UpdateUI();
        }
    }

    public void OnIncrease()
    {
        // Each press steps by increaseAmount with no bound applied, so the value can go negative.
        Value += increaseAmount;
    }

    public void OnDecrease()
    {
        Value -= increaseAmount;
    }

    void UpdateUI()
    {
        valueText.text = "" + paramValue;
    }
}

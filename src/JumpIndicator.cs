using System.Collections;
using UnityEngine;

/// <summary>
/// The mark left where the player jumped from; goes back to its pool when shown
/// </summary>
public class JumpIndicator : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer spriteRenderer;

	[SerializeField]
	private float duration = 0.5f;

	public void Show(Vector2 position, Color color)
	{
		transform.position = position;
		spriteRenderer.color = color;
		gameObject.SetActive(true);
		StartCoroutine(HideDelayed());
	}

	private IEnumerator HideDelayed()
	{
		yield return new WaitForSeconds(duration);
		gameObject.SetActive(false);
	}
}

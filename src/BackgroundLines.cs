using UnityEngine;

public class BackgroundLines : MonoBehaviour
{
	[SerializeField]
	private float height = 20f;

	/// <summary>
	/// The top of this segment of lines
	/// </summary>
	public float EndPosition
	{
		get { return transform.position.y + height; }
	}
}

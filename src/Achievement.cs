using UnityEngine;

public abstract class Achievement : MonoBehaviour
{
	[SerializeField]
	private string id;

	public string Id
	{
		get { return id; }
	}

	public bool Completed { get; set; }

	/// <summary>
	/// Progress of the achievement after a round: 0 for none
	/// </summary>
	public abstract float Check(ProfileManager.RoundReport roundReport);
}

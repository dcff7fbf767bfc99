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
	/// Progress of the achievement after a round, as a fraction: 0 for none, 1 when completed
	/// </summary>
	public abstract float Check(ProfileManager.RoundReport roundReport);
}

using UnityEngine;

/// <summary>
/// Bats that the player flies past: entering their trigger counts the encounter and plays them flying
/// </summary>
public class Bats : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.GetComponent<Player>() == null)
		{
			return;
		}

		Game.Round.EncounterBats();
		Game.Audio.PlayBatsFlying(transform.position);
	}
}

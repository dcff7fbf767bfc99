using UnityEngine;

/// <summary>
/// The background behind the waterfall, in the selected character's material
/// </summary>
public class BackgroundSwitcher : MonoBehaviour
{
	[SerializeField]
	private Renderer backgroundRenderer;

	public void InitBackgroundColor(int characterIndex)
	{
		SetBackgroundColor(characterIndex);
	}

	public void SwitchBackgroundColor(int characterIndex)
	{
		SetBackgroundColor(characterIndex);
	}

	public void SetBackgroundColor(int characterIndex)
	{
		backgroundRenderer.sharedMaterial = Game.Profile.GetCharacter(characterIndex).colors.backgroundMaterial;
	}
}

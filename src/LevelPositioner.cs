/*
 * Keeps the player near the origin on a long upward run. Once the player passes maxY, the player's
 * height is subtracted from every level, the player, the camera and the background lines. The
 * running total of these shifts is kept in MovedAmount and written to the offset materials as a
 * shader value.
 */
using UnityEngine;

public class LevelPositioner : MonoBehaviour
{
    private const string OFFSET = "_OffsetY";

    [SerializeField]
    private Material[] offsetableMaterials;
    [SerializeField]
    private float maxY = 1000;

    private LevelManager manager;

    public float MovedAmount { get; private set; }

    private void Awake()
    {
        manager = GetComponent<LevelManager>();
    }

    public void Reset()
    {
        MovedAmount = 0;
        OffsetMaterials();
    }

    public bool ShouldReposition()
    {
        // Never repositions when the level is run from its own scene.
        return Game.Player.Rigidbody2D.position.y > maxY && !manager.IsRunningFromLevelScene;
    }

    public void Reposition()
    {
        // The shift equals the player's height, so the player ends at y 0; for example, a player
        // at 1020 moves everything down by 1020.
        var moveAmount = Game.Player.Rigidbody2D.position.y;

        MovedAmount += moveAmount;

        MoveLevels(moveAmount);
        MoveElements(moveAmount);
        OffsetMaterials();
        MoveBackgroundLines(moveAmount);
    }

    private void MoveLevels(float amount)
    {
        var levels = manager.Levels;
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].transform.position = levels[i].transform.position.AddY(-amount);
        }
    }

    private void MoveElements(float amount)
    {
        Game.Player.Rigidbody2D.position = Game.Player.Rigidbody2D.position.AddY(-amount);
        Game.Camera.Rigidbody2D.position = Game.Camera.Rigidbody2D.position.AddY(-amount);
    }

    private void OffsetMaterials()
    {
        for (int i = 0; i < offsetableMaterials.Length; i++)
        {
            // Shaders receive the total shift, not the last step, so they stay aligned after
            // several repositionings.
            offsetableMaterials[i].SetFloat(OFFSET, MovedAmount);
        }
    }

    private void MoveBackgroundLines(float amount)
    {
        for (int i = 0; i < Game.Effects.BackgroundLines.CurrentLines.Count; i++)
        {
            BackgroundLines lines = Game.Effects.BackgroundLines.CurrentLines[i];
            lines.transform.position = lines.transform.position.AddY(-amount);
        }
    }
}

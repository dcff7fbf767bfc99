/*
 * Keeps a rolling column of randomly chosen background line prefabs under the camera. Each new
 * piece is stacked at the end position of the previous one. Once the oldest piece falls a camera
 * height below the camera, FixedUpdate adds one piece at the top and destroys the oldest, so the
 * count stays at maxNumLines. A PrepareGame message rebuilds the column, and game state changes
 * pause or resume the scrolling.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31.MessageKit;

public class BackgroundLinesManager : MonoBehaviour
{
	[SerializeField] List<GameObject> backgroundLines;
	[SerializeField] int maxNumLines = 3;
	
	public List<BackgroundLines> CurrentLines { get { return currentLines; } }
	
	List<BackgroundLines> currentLines;
	
	int previousIndex;

	/// <summary>
	/// Scrolling runs only in the Running, Prepared and Killed states.
	/// </summary>
	bool active = true;
	
	void Awake()
	{
		currentLines = new List<BackgroundLines>();
		
		MessageKit.addObserver(MessageType.PrepareGame, OnPrepareGame);
		MessageKit<GameState>.addObserver(MessageType.GameStateChanged, OnGameStateChanged);
	}
	
	void OnDestroy()
	{
		MessageKit.removeObserver(MessageType.PrepareGame, OnPrepareGame);
		MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, OnGameStateChanged);
		
		currentLines.Clear();
	}
	
	void OnPrepareGame()
	{
		// Resetting previousIndex to -1 lets the first piece be any prefab.
		previousIndex = -1;
		
		RemoveAllLines();
		AddFirstLines();
	}
	
	public void ShowLines()
	{
		OnPrepareGame();
	}
	
	public void HideLines()
	{
		RemoveAllLines();
	}
	
	void FixedUpdate()
	{
		if(!active) return;
		
		if(currentLines.Count == 0) return;
		
		if(currentLines[0].EndPosition < Game.Camera.Rigidbody2D.position.y - Game.Camera.Size.Height)
		{
			AddNewLines();
			RemoveLastLines();
		}
	}
	
	void AddFirstLines()
	{
		for(int i=0; i<maxNumLines; i++)
		{
			AddNewLines();
		}
	}
	
	void AddNewLines()
	{
		int index = -1;
		
		if(backgroundLines.Count == 1)
		{
			index = 0;
		}
		else
		{
			// With two or more prefabs, a piece never repeats the prefab used just before it.
			do
			{
				index = Random.Range(0, backgroundLines.Count);
			}
			while (index == previousIndex);
		}
		
		previousIndex = index;
		
		BackgroundLines newLine = Instantiate(backgroundLines[index]).GetComponent<BackgroundLines>();
		
		// currentLines is ordered from oldest to newest. The first piece sits at 0, and each later
		// piece starts at the previous piece's EndPosition.
		float linePosition = currentLines.Count == 0 ? 0 : currentLines[currentLines.Count - 1].EndPosition;
		
		newLine.transform.position = newLine.transform.position.SetY(linePosition);
		
		currentLines.Add(newLine);
	}
	
	void RemoveLastLines()
	{
		Destroy(currentLines[0].gameObject);
		currentLines.RemoveAt(0);
	}
	
	void RemoveAllLines()
	{
		for(int i=0; i<currentLines.Count; i++)
		{
			Destroy(currentLines[i].gameObject);
		}
		
		currentLines.Clear();
	}
	
	void OnGameStateChanged(GameState gameState)
	{
		active = gameState == GameState.Running || gameState == GameState.Prepared || gameState == GameState.Killed;
	}
}

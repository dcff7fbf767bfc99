/*
 * Prices shop items in flowers and decides how many flowers to spawn as the player climbs.
 * CalculateFlowersToShow compares a height-based expectation with Game.Round.FlowersShowed and
 * rolls a random number to cover the gap. Each Buy method checks Game.Profile.Flowers against a
 * price property before asking the profile to spend. The Affordable properties repeat that
 * comparison for display.
 */
using UnityEngine;
using Assets;

public class EconomyManager : MonoBehaviour {
    [SerializeField]
    private bool showEveryFlower = false;
    [SerializeField]
    private bool alwaysShowPowerUps = false;
    [Header("Expected flowers [A*h + B]")]
    [SerializeField]
    private float a = 0;
    [SerializeField]
    private float b = 0;
    [SerializeField]
    private float c = 0;
    [SerializeField]
    private float d = 0;
    [SerializeField]
    private float expectedPowerJumpHeight = 350;

	void Start()
    {
        // Random.Range with int arguments excludes its upper bound, so each cost gets a random int
        // from -500 to 499. Character 0 keeps its existing cost.
        Game.Profile.GetCharacter(1).cost = new SaltedInt(100, Random.Range(-500, 500));
        Game.Profile.GetCharacter(2).cost = new SaltedInt(150, Random.Range(-500, 500));
        Game.Profile.GetCharacter(3).cost = new SaltedInt(200, Random.Range(-500, 500));
    }

    public int CalculateScore(int height, int collectedStars) {
        return height + collectedStars * 10;
    }

    public int CalculateFlowersToShow(float height) {
        // This is checked before the power-jump rule, so the debug flag shows flowers even after a
        // power jump.
        if (showEveryFlower)
            return 10;
        
        float expectedFlowers = GetExpectedFlowers(height);
        // After a power jump, no flowers appear below expectedPowerJumpHeight, which is 350 by
        // default.
        if (Game.Round.PowerJumpUsed && height < expectedPowerJumpHeight)
            return 0;
        
        // Clamping to 0..1 means at most one flower per call. Example: height 250 expects 0.8;
        // with none shown yet, one flower appears with an 80% chance.
        float diff =  Mathf.Clamp(expectedFlowers - Game.Round.FlowersShowed, 0f, 1f);
        
        int result = 0;
        while (diff > 1) {
            result += 1;
            diff -= 1;
        }
        
        if (Random.Range(0f, 1f) < diff) {
            result += 1;
        }
        
        return result;
    }
    
    private float GetExpectedFlowers(float height) {
        // Below 300 the expectation moves in fixed steps of 0, 0.5 and 0.8 per 100 units. From 300
        // up the curve is A*h + B, so with A and B left at 0 it drops back to 0.
        if (height < 100)
            return 0;
        if (height < 200)
            return 0.5f;
        if (height < 300)
            return 0.8f;
        
        return a * height + b;
    }

    public int GetFlowersPerFireflies(int numFireflies) {
        // Only whole flowers are given: 59 fireflies give 1 and 60 give 2.
        return Mathf.FloorToInt(numFireflies / 30f);
    }

    public int GetWelcomeFlowers() {
        return 30;
    }

    public bool BuyMagnetPowerUp() {
        // Returns false without touching the profile when the balance is short. The price depends
        // on the selected character.
        if (Game.Profile.Flowers < MagnetPowerUpPrice)
            return false;
        else
            return Game.Profile.RemoveFlowers(MagnetPowerUpPrice);
    }
    
    public bool BuyJumpPowerUp() {
        if (Game.Profile.Flowers < JumpPowerUpPrice)
            return false;
        else
            return Game.Profile.RemoveFlowers(JumpPowerUpPrice);
    }
    
    public bool BuyRevive() {
        if (Game.Profile.Flowers < RevivePrice)
            return false;
        else
            return Game.Profile.RemoveFlowers(RevivePrice);
    }
    
    public bool IsCharacterAffordable(int characterIndex) {
        if (Game.Profile.Flowers < Game.Profile.GetCharacter(characterIndex).cost.Value)
            return false;
        else
            return true;
    }
    
    public bool BuyCharacter(int characterIndex) {
        if (Game.Profile.Flowers < Game.Profile.GetCharacter(characterIndex).cost.Value)
            return false;
        else
            return Game.Profile.BuyCharacter(characterIndex);
    }
    
    public bool ShowPowerUps {
        get {
            // The tutorial hides power-ups even when alwaysShowPowerUps is set. Otherwise they
            // appear once the profile has ever earned a flower.
            if (Game.Settings.ShowTutorial)
                return false;
            
            if (alwaysShowPowerUps)
                return true;
            else
                return Game.Profile.AllTimeFlowers > 0;
        }
    }
    
    public int MagnetPowerUpPrice {
        get {
            // Only character 2 gets the cheaper magnet; every other index, unknown ones included,
            // pays 5.
            int selectedCharacterIndex = Game.Settings.SelectedCharacter;
            if (selectedCharacterIndex == 0)
                return 5;
            else if (selectedCharacterIndex == 1)
                return 5;
            else if (selectedCharacterIndex == 2)
                return 3;
            else
                return 5;
        }
    }
    
    public int JumpPowerUpPrice {
        get {
            // Only character 1 gets the cheaper jump; all others pay 5.
            int selectedCharacterIndex = Game.Settings.SelectedCharacter;
            if (selectedCharacterIndex == 0)
                return 5;
            else if (selectedCharacterIndex == 1)
                return 3;
            else if (selectedCharacterIndex == 2)
                return 5;
            else
                return 5;
        }
    }
    
    public int RevivePrice {
        get {
            return 5;
        }
    }
    
    public bool MagnetPowerUpAffordable {
        get {
            return Game.Profile.Flowers >= MagnetPowerUpPrice;
        }
    }
    
    public bool JumpPowerUpAffordable {
        get {
            return Game.Profile.Flowers >= JumpPowerUpPrice;
        }
    }
    
    public bool ReviveAffordable {
        get {
            return Game.Profile.Flowers >= RevivePrice;
        }
    }

	[ContextMenu("Test Params")]
	private void TestParams() {
		// Logs heights 0 to 490 in steps of 10, then 500 to 1900 in steps of 100, covering both
		// the fixed steps and the A*h + B region.
		Debug.Log("Testing params A=" + a + ", B=" + b + ", C=" + c + ", D=" + d + ":");
		for (int i = 0; i < 50; i++) {
			float height = i * 10;
			Debug.Log(height + " => " + GetExpectedFlowers(height));
		}
		
		for (int i = 0; i < 15; i++) {
			float height = 500 + i * 100;
			Debug.Log(height + " => " + GetExpectedFlowers(height));
		}
	}
	
	[ContextMenu("Add 10 Flowers")]
	private void Add10FlowersFromEditor() {
		AddFlowersFromEditor(10);
	}
	
	[ContextMenu("Add 100 Flowers")]
	private void Add100FlowersFromEditor() {
		AddFlowersFromEditor(100);
	}
	
	[ContextMenu("Add 1000 Flowers")]
	private void Add1000FlowersFromEditor() {
		AddFlowersFromEditor(1000);
	}

	[ContextMenu("Remove ALL Flowers")]
	private void RemoveAllFlowersFromEditor() {
		ProfileManager profileManager = FindObjectOfType<ProfileManager>();
		// Removes the whole current balance through the ProfileManager found in the scene, not
		// through Game.Profile.
		profileManager.RemoveFlowers(profileManager.Flowers);
	}

	private void AddFlowersFromEditor(int amount) {
		ProfileManager profileManager = FindObjectOfType<ProfileManager>();
		profileManager.AddFlowers(amount);
	}
}

/*
 * Holds the object and particle pools assigned in the inspector and exposes each one as a
 * read-only property. Game finds this component among its children and publishes it as
 * Game.Factory, so other code reaches the pools through that static property.
 */
using UnityEngine;

public class Factory : MonoBehaviour {
	[SerializeField]
	private StarPool starPool;
	[SerializeField]
	private FlowerPool flowerPool;
	[SerializeField]
	private JumpIndicatorPool jumpIndicatorPool;
	[SerializeField]
	private ParticleSystemPool waterfallFrontCloudsPool;
	[SerializeField]
	private ParticleSystemPool waterfallBackCloudsPool;
	[SerializeField]
	private ParticleSystemPool starCollectedEffectPool;
	[SerializeField]
	private ParticleSystemPool flowerCollectedEffectPool;

	/// <summary>
	/// Each getter returns the serialized reference unchanged; it is null if nothing was assigned
	/// in the inspector.
	/// </summary>
	public StarPool StarPool {
		get {
			return starPool;
		}
	}

	public FlowerPool FlowerPool {
		get {
			return flowerPool;
		}
	}

	public JumpIndicatorPool JumpIndicatorPool {
		get {
			return jumpIndicatorPool;
		}
	}

	public ParticleSystemPool WaterfallFrontCloudsPool {
		get {
			return waterfallFrontCloudsPool;
		}
	}

	public ParticleSystemPool WaterfallBackCloudsPool {
		get {
			return waterfallBackCloudsPool;
		}
	}

	public ParticleSystemPool StarCollectedEffectPool {
		get {
			return starCollectedEffectPool;
		}
	}

	public ParticleSystemPool FlowerCollectedEffectPool {
		get {
			return flowerCollectedEffectPool;
		}
	}
}

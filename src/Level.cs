/*
 * Places the collectibles of one level piece. Start hides the preplaced stars and registers with
 * Game.Level. OnLevelRegistered stores the info and starts a delayed setup, which may mirror the
 * level and then picks stars and flowers at random. Spawned stars and flowers come from the
 * factory pools, and their lists let OnLevelRemoved release them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
{
    /// <summary>
    /// Seconds waited before the optional mirroring, and waited again before stars and flowers are
    /// placed.
    /// </summary>
    private const float INIT_DELAY = 0.1f;

    public Transform end;
    /// <summary>
    /// Upper bound on stars; fewer appear when spawn points plus preplaced stars number less.
    /// </summary>
    public int numStars = 1;
    public bool reflectable;
    public List<Star> potentialStars;

    public Transform starPositions;
    public Transform flowerPositions;

    private List<Transform> potentialStarsPositions;
    private List<Star> createdStars;
    private List<Flower> createdFlowers;
    /// <summary>
    /// When true, InitFlowers fills every flower point regardless of the economy count.
    /// </summary>
    private bool runFromLevelEditor;

    public LevelInfo Info { get; private set; }

    void Start()
    {
        for (int i = 0; i < potentialStars.Count; i++)
        {
            potentialStars[i].gameObject.SetActive(false);
        }

        Game.Level.RegisterLevel(this);
    }

    public void OnLevelRegistered(LevelInfo info)
    {
        Info = info;

        StartCoroutine(InitDelayed(INIT_DELAY));
    }

    private IEnumerator InitDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (reflectable && Random.Range(0f, 1f) < 0.5f)
        {
            Reflect();
        }

        yield return new WaitForSeconds(delay);
        
        InitStars();
        InitFlowers(runFromLevelEditor);
    }

    private void InitStars()
    {
        potentialStarsPositions = new List<Transform>();
        if (starPositions != null)
        {
            for (int i = 0; i < starPositions.childCount; i++)
            {
                potentialStarsPositions.Add(starPositions.GetChild(i));
            }
        }

        // Example: numStars 3 with 2 spawn points and 0 preplaced stars gives 2.
        int starsAmount = Mathf.Min(numStars, potentialStarsPositions.Count + potentialStars.Count);

        if (starsAmount > 0)
        {
            createdStars = new List<Star>();

            int r;
            for (int i = 0; i < starsAmount; i++)
            {
                // One index covers both lists: values below the spawn point count pick a point,
                // and the rest pick a preplaced star. Example: with 2 points and 3 stars, r 4
                // picks star 2. The chosen entry is then removed, so it cannot repeat.
                r = Random.Range(0, potentialStarsPositions.Count + potentialStars.Count);

                if (r < potentialStarsPositions.Count)
                {
                    CreateStar(potentialStarsPositions[r]);
                    potentialStarsPositions.RemoveAt(r);
                }
                else
                {
                    r -= potentialStarsPositions.Count;
                    ActivateStar(potentialStars[r]);
                    potentialStars.RemoveAt(r);
                }
            }
        }
    }

    private void InitFlowers(bool createAll = false)
    {
        if (flowerPositions == null || flowerPositions.childCount == 0)
            return;

        // The economy count comes from the level's height plus the distance the positioner has
        // already shifted everything down, which gives its height before any repositioning.
        int flowersToShow = Game.Economy.CalculateFlowersToShow(transform.position.y + Game.Level.Positioner.MovedAmount);
        if (createAll)
        {
            flowersToShow = flowerPositions.childCount;
        }

        if (flowersToShow <= 0)
            return;

        createdFlowers = new List<Flower>();
        List<Transform> potentialPositions = new List<Transform>();

        for (int i = 0; i < flowerPositions.childCount; i++)
        {
            potentialPositions.Add(flowerPositions.GetChild(i));
        }

        // Each pass picks a remaining flower point at random and removes it, so no point gets two
        // flowers; Game.Round is told of each flower.
        for (int i = 0; i < Mathf.Min(flowersToShow, potentialPositions.Count); i++)
        {
            var r = Random.Range(0, potentialPositions.Count);
            CreateFlower(potentialPositions[r]);
            potentialPositions.RemoveAt(r);

            Game.Round.ShowFlower();
        }
    }

    private void ActivateStar(Star star)
    {
        star.gameObject.SetActive(true);
        star.Reset();
    }

    private void CreateStar(Transform transform)
    {
        var star = Game.Factory.StarPool.Obtain();

        PositionAndActivate(star.gameObject, transform);

        star.Reset();

        createdStars.Add(star);
    }

    private void CreateFlower(Transform transform)
    {
        var flower = Game.Factory.FlowerPool.Obtain();

        PositionAndActivate(flower.gameObject, transform);

        flower.Reset();

        createdFlowers.Add(flower);
    }

    /// <summary>
    /// The parent is set after the position, and Transform.parent keeps the world position, so the
    /// object stays on the marker.
    /// </summary>
    private void PositionAndActivate(GameObject go, Transform transform)
    {
        go.transform.position = transform.position;
        go.transform.parent = transform.parent;
        go.SetActive(true);
    }

    /// <summary>
    /// Returns spawned stars and flowers to their pools and empties the lists. Preplaced stars are
    /// left as they are, and a list is null if it was never made.
    /// </summary>
    public void OnLevelRemoved()
    {
        if (createdStars != null)
        {
            foreach (var star in createdStars)
            {
                Game.Factory.StarPool.Release(star);
            }

            createdStars.Clear();
        }

        if (createdFlowers != null)
        {
            foreach (var flower in createdFlowers)
            {
                Game.Factory.FlowerPool.Release(flower);
            }

            createdFlowers.Clear();
        }
    }

    [ContextMenu("Reflect")]
    private void Reflect()
    {
        // Mirrors the level by negating its x scale, and tells each Wind child to reflect as well.
        transform.localScale = transform.localScale.SetX(-transform.localScale.x);

        Wind[] winds = GetComponentsInChildren<Wind>();
        foreach (Wind item in winds)
        {
            item.Reflect();
        }
    }

    [ContextMenu("Set Rocks Sorting Layer")]
    private void SetRocksSortingLayer()
    {
        Rock[] rocks = GetComponentsInChildren<Rock>();
        foreach (var item in rocks)
        {
            item.GetComponent<MeshRenderer>().sortingLayerName = "Rocks";
            Debug.Log("Rock's sorting layer: " + item.GetComponent<MeshRenderer>().sortingLayerName);
        }

        Ice[] ices = GetComponentsInChildren<Ice>();
        foreach (var item in ices)
        {
            item.GetComponent<MeshRenderer>().sortingLayerName = "Ices";
            Debug.Log("Ice's sorting layer: " + item.GetComponent<MeshRenderer>().sortingLayerName);
        }
    }
}

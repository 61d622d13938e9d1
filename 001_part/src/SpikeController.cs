/*
 * Manages groups of edge spikes and hides the spikes near live targets. Update prunes destroyed or
 * dead characters, then passes the squared range to one pack's EdgeHazardSpawner per frame,
 * cycling through the packs by frame count. The refresh methods respawn spikes along each pack's
 * enabled edges, and FindPack maps a component back to its pack.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpikeController : MonoBehaviour
{
    public List<Character> targets;
    public GameObject spikePrefab;
    public Pack[] packs;

    private static SpikeController _instance = null;
    public static SpikeController GetInstance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        // Removal runs backwards so indices stay valid. Destroyed characters compare as false, so
        // they are removed as well as dead ones.
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            if (!targets[i] || targets[i].IsDead())
            {
                targets.RemoveAt(i);
            }
        }

        // The range is passed squared: 2.75 becomes 7.5625.
        float sqrSpikeRange = spikeRange * spikeRange;
        // Round-robin: with 4 packs, each pack is processed every 4th frame. packs must not be
        // empty, because a length of zero makes the modulo throw DivideByZeroException.
        int packIndex = UnityEngine.Time.frameCount % packs.Length;
        packs[packIndex].SpikeGroup.HideSpikesNear(targets, sqrSpikeRange);
    }

    [ContextMenu("Refresh Spikes")]
    public void RefreshAllSpikes()
    {
        for (int i = 0; i < packs.Length; i++)
        {
            // The edge flags are passed in the order Up, Right, Down, Left, the same array that
            // RefreshPack builds.
            packs[i].SpikeGroup.SpawnAlongEdges(spikePrefab, new bool[] { packs[i].Up, packs[i].Right, packs[i].Down, packs[i].Left });
        }
    }

    public void RefreshPacks()
    {
        foreach (Pack spikePack in packs)
        {
            RefreshPack(spikePack);
        }
    }

    public void RefreshPack(Pack spikePack)
    {
        spikePack.SpikeGroup.SpawnAlongEdges(spikePrefab, new bool[] { spikePack.Up, spikePack.Right, spikePack.Down, spikePack.Left });
    }

    public Pack FindPack(MonoBehaviour component)
    {
        // The spawner comes from the component's GameObject and is compared by reference. The
        // first matching pack is returned, or null when none matches.
        EdgeHazardSpawner spikeGroup = component.GetComponent<EdgeHazardSpawner>();

        foreach (Pack spikePack in packs)
        {
            if (spikePack.SpikeGroup == spikeGroup)
            {
                return spikePack;
            }
        }

        return null;
    }

    /// <summary>
    /// Serializable so packs can be edited in the inspector array; every edge is on by default.
    /// </summary>
    [System.Serializable]
    public class Pack
    {
        public EdgeHazardSpawner SpikeGroup;
        public bool Up = true, Right = true, Down = true, Left = true;
    }

    public float spikeRange = 2.75f;
}

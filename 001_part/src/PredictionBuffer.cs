/*
 * Pairs two InputQueue instances, keyed true and false, and drives them in lockstep. Store adds to
 * one side, ResetBuffers advances both, and Retrieve pops one entry from each. The static Verbose
 * flags are switched so that only the false-side queue writes to the shared debug logs, and
 * Retrieve clears those logs afterward.
 */
using System.Collections.Generic;

// 送る側と受ける側両方のキューを取っておく
public class PredictionBuffer<Data>
    where Data : InputCommand<Data>, new()
{
    private int mnPhase;

    private readonly int mnCapacity;

    /// <summary>
    /// Both queues are created in the constructor, each with max as its target depth.
    /// </summary>
    private Dictionary<bool, InputQueue<Data>> mQueues;

    public PredictionBuffer(int max)
    {
        mnCapacity = max;
        mQueues = new Dictionary<bool, InputQueue<Data>>();
        mQueues[true] = new InputQueue<Data>(mnCapacity);
        mQueues[false] = new InputQueue<Data>(mnCapacity);
    }

    public void Store(bool side, Data data)
    {
        // Verbose is static per closed InputQueue type, so this toggles logging for every
        // ButtonInput and AimInput queue, not just this buffer's.
        InputQueue<ButtonInput>.Verbose = !side;
        InputQueue<AimInput>.Verbose = !side;
        mQueues[side].Add(data);
    }

    /// <summary>
    /// Advances the true-side queue with logging off, then the false-side queue with logging on;
    /// once Init has succeeded, this gives each queue a ready entry for Retrieve.
    /// </summary>
    public void ResetBuffers()
    {
        InputQueue<ButtonInput>.Verbose = false;
        InputQueue<AimInput>.Verbose = false;
        mQueues[true].Advance();
        InputQueue<ButtonInput>.Verbose = true;
        InputQueue<AimInput>.Verbose = true;
        mQueues[false].Advance();
        mnPhase = 1;
    }

    /// <summary>
    /// Pops one entry per side; a side whose queue has not finished Init yields a fresh default
    /// value. Then clears both debug logs.
    /// </summary>
    public void Retrieve(out Data first, out Data second)
    {
        InputQueue<ButtonInput>.Verbose = false;
        InputQueue<AimInput>.Verbose = false;
        first = mQueues[true].Pop();
        InputQueue<ButtonInput>.Verbose = true;
        InputQueue<AimInput>.Verbose = true;
        second = mQueues[false].Pop();
        mnPhase = 0;

        if (InputQueue<ButtonInput>.DebugLog != "")
            InputQueue<ButtonInput>.DebugLog = "";
        if (InputQueue<AimInput>.DebugLog != "")
            InputQueue<AimInput>.DebugLog = "";
    }
}

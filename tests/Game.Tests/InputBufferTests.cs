using Xunit;

public class InputBufferTests
{
	private static AimInput Aim(int tick, bool fire = false, float x = 0f)
	{
		return new AimInput { Tick = tick, ObjectId = 0, Fire = fire, Aim = new UnityEngine.Vector2(x, 0f) };
	}

	[Fact]
	public void SteadyFeedIsReplayedInOrderAtItsDepth()
	{
		var buffer = new PredictionBuffer<AimInput>(2);
		buffer.Store(true, Aim(1));
		buffer.Store(true, Aim(2));
		buffer.Store(false, Aim(1));
		buffer.Store(false, Aim(2));
		buffer.ResetBuffers();
		for (int tick = 1; tick <= 5; tick++)
		{
			buffer.Retrieve(out var first, out var second);
			Assert.Equal(tick, first.Tick);
			Assert.Equal(tick, second.Tick);
			Assert.False(first.IsPredicted);
			buffer.Store(true, Aim(tick + 2));
			buffer.Store(false, Aim(tick + 2));
			buffer.ResetBuffers();
		}
	}

	[Fact]
	public void NothingIsHandedOutBeforeTheQueueIsFilled()
	{
		var queue = new InputQueue<AimInput>(3);
		queue.Add(Aim(1, true));
		queue.Advance();
		var input = queue.Pop();
		Assert.Equal(0, input.Tick);
		Assert.False(input.Fire);
	}

	[Fact]
	public void StarvedQueuePredictsTheNextTickFromTheLastInput()
	{
		var queue = new InputQueue<AimInput>(1);
		queue.Add(Aim(1, x: 0.5f));
		queue.Advance();
		Assert.Equal(1, queue.Pop().Tick);
		// No input arrived: the queue makes up tick 2, keeping the last aim.
		queue.Advance();
		var predicted = queue.Pop();
		Assert.True(predicted.IsPredicted);
		Assert.Equal(2, predicted.Tick);
		Assert.Equal(0.5f, predicted.Aim.x);
	}

	[Fact]
	public void FloodedQueueMergesItsOldestInputsAfterFifteenSteps()
	{
		var queue = new InputQueue<AimInput>(1);
		int tick = 1;
		queue.Add(Aim(tick++));
		queue.Advance();
		queue.Pop();
		AimInput last = null;
		for (int step = 0; step < 16; step++)
		{
			// Two inputs arrive for every one used: the second of each pair fires.
			queue.Add(Aim(tick++));
			queue.Add(Aim(tick++, fire: true));
			queue.Advance();
			last = queue.Pop();
		}
		// Without merging the 16th step would hand out tick 17; the merge folded 17 into 18 and kept its fire.
		Assert.Equal(18, last.Tick);
		Assert.True(last.Fire);
	}
}

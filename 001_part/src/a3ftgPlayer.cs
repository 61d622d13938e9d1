/// <summary>
/// One side of the match (left = host side, right = client side) with its two fighters
/// (indices 0/1 on the left, 2/3 on the right) and its flow state.
/// </summary>
public class a3ftgPlayer
{
	public enum PlayerPhase
	{
		BeforeSelect,
		AllOnBench,
		Select,
		FirstPawnFight,
		SecondPawnFight,
		Battle
	}

	public PlayerTeam Team;

	public PlayerPhase Phase;

	public a3ftgPlayer(PlayerTeam team)
	{
		this.Team = team;
		this.Phase = PlayerPhase.BeforeSelect;
	}

	public bool IsLeft()
	{
		return this.Team == PlayerTeam.Left;
	}

	public Character FirstPawn()
	{
		return MatchManager.GetFight(this.IsLeft() ? 0 : 2);
	}

	public Character SecondPawn()
	{
		return MatchManager.GetFight(this.IsLeft() ? 1 : 3);
	}

	/// <summary>
	/// Both fighters leave the arena.
	/// </summary>
	public void SetAllOnBench()
	{
		this.FirstPawn().SetFighting(false);
		this.SecondPawn().SetFighting(false);
		this.Phase = PlayerPhase.AllOnBench;
	}

	/// <summary>
	/// The first (or second) fighter enters the arena, the other one sits on the bench.
	/// </summary>
	public void SetPawnFight(bool first)
	{
		Character fighting = first ? this.FirstPawn() : this.SecondPawn();
		Character benched = first ? this.SecondPawn() : this.FirstPawn();
		benched.SetFighting(false);
		fighting.SetFighting(true);
		this.Phase = first ? PlayerPhase.FirstPawnFight : PlayerPhase.SecondPawnFight;
	}

	/// <summary>
	/// The fighter currently in the arena, or null.
	/// </summary>
	public Character FightingPawn()
	{
		if (!MatchManager.AreFightsReady())
		{
			return null;
		}
		if (this.FirstPawn().IsActive())
		{
			return this.FirstPawn();
		}
		if (this.SecondPawn().IsActive())
		{
			return this.SecondPawn();
		}
		return null;
	}

	/// <summary>
	/// True once both fighters of this side are down: the player has lost.
	/// </summary>
	public bool HasLost()
	{
		if (!MatchManager.AreFightsReady())
		{
			return false;
		}
		return this.FirstPawn().IsDead() && this.SecondPawn().IsDead();
	}
}

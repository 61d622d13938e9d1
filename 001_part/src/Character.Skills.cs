using UnityEngine;

public partial class Character
{
	public const float SkillSeconds = 10f;

	public const float DashSeconds = 0.25f;

	public const float DashSpeed = 15f;

	// The special input: with the stick up the ultimate (a moment), otherwise the special skill.
	public void UseSpecial()
	{
		if (this.IsStanding() && this.CanControl())
		{
			this.Record((this.GetMoveDirection() == MoveDirection.Up) ? FightEventType.ActionUltMoment : FightEventType.ActionSa);
		}
	}

	// The special skill (ActionSa) and the ultimate (ActionUlt) of the fighter kind (GameData).
	public void ActionSa()
	{
		this.StartSkill(GameData.SaSkills[this.createData.CharacterId]);
	}

	public void ActionUlt()
	{
		this.PlayMoment(BehaviorController.MomentKind.Ult, 1f);
		this.StartSkill(GameData.UltSkills[this.createData.CharacterId]);
	}

	private void StartSkill(HitType kind)
	{
		if (kind == HitType.VelocityDash)
		{
			VelocityDashAction.ImpulseData dash = default(VelocityDashAction.ImpulseData);
			dash.velocity = this.input.GetDirection() * Character.DashSpeed;
			this.ApplyStatus(kind, Character.DashSeconds, dash);
			return;
		}
		ISerializable data = null;
		if (kind == HitType.RotatingBlast)
		{
			RotatingBlastAction.BlastData blast = default(RotatingBlastAction.BlastData);
			blast.burstCount = Mathf.Clamp(this.coins, 1, 6);
			data = blast;
		}
		this.ApplyStatus(kind, Character.SkillSeconds, data);
	}
}

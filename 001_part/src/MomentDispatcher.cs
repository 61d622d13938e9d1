/*
 * Replays one frame's recorded match events by routing each to a command: phase events to
 * PhaseCommands, card events to CardCommands, and fight events to ActionRouter, which casts the
 * payload and calls the Character from MatchManager.GetFight. Ordinary fight events are all
 * dispatched. The moment kinds (die, hit down, step down, big hurt, ultimate) are instead gathered
 * into ten static slots, and only the highest-priority one is dispatched per call. The slot arrays
 * are shared static state, cleared at the end of each DispatchTopMoment so no moment carries over
 * to the next call.
 */
using UnityEngine;


public static class MomentDispatcher
{
        /// <summary>
        /// Ten slots, two per moment kind in priority order; even slots hold records for entity ids
        /// 0 and 1, odd slots hold records for every other id.
        /// </summary>
        private static readonly EntityRecord[] pendingMoments;
        /// <summary>
        /// Parallel flags marking which pendingMoments slots were filled during the current
        /// DispatchTopMoment call.
        /// </summary>
        private static readonly bool[] hasMoment;


        /// <summary>
        /// Order matters: phase events run first, then every ordinary fight event, then a single
        /// moment, and finally any fight records appended to the list while that moment was
        /// dispatched.
        /// </summary>
        public static void ProcessMoments(System.Collections.Generic.List<PhaseEvent> phaseEvents, System.Collections.Generic.List<EntityRecord> fightEvents)
        {
            ProcessPhaseEvents(phaseEvents);
            // The loop checks the live Count, so records appended during this pass are handled in
            // the same pass.
            ProcessFightEvents(fightEvents, 0);
            var count = fightEvents.Count;
            DispatchTopMoment(fightEvents);
            // Starting at the Count taken before the moment, this handles only records added
            // during DispatchTopMoment; if none were added it does nothing.
            ProcessFightEvents(fightEvents, count);
        }


        private static void ProcessPhaseEvents(System.Collections.Generic.List<PhaseEvent> events)
        {
            foreach (var phaseEvent in events)
            {
                ProcessPhaseEvent(phaseEvent);
            }
        }


        /// <summary>
        /// Phase types not listed fall to the default branch and are ignored.
        /// </summary>
        private static void ProcessPhaseEvent(PhaseEvent phaseEvent)
        {
            switch (phaseEvent.Type)
            {
                default:
                    return;
                case PhaseEventType.ToDay:
                    PhaseCommands.ToDay();
                    return;
                case PhaseEventType.FadeInNight:
                    PhaseCommands.FadeInNight();
                    return;
                case PhaseEventType.PubgDown:
                    PhaseCommands.PubgDown();
                    return;
                case PhaseEventType.Attack:
                    // Attack is the only phase event that carries data: its id selects the fighter
                    // passed on to OnChargeOver.
                    PhaseCommands.Attack(phaseEvent.id);
                    return;
                case PhaseEventType.FadeInDay:
                    PhaseCommands.FadeInDay();
                    return;
            }
        }


        private static void ProcessFightEvents(System.Collections.Generic.List<EntityRecord> records, int start)
        {
            for (var i = start; i < records.Count; i++)
            {
                ProcessFightEvent(records[i]);
            }
        }


        /// <summary>
        /// Moment kinds such as DieMoment are not listed here and hit the default branch, so they
        /// are dispatched only through DispatchTopMoment.
        /// </summary>
        private static void ProcessFightEvent(EntityRecord record)
        {
            switch (record.PayloadKind)
            {
                default:
                    return;
                case FightEventType.Bounce:
                    ActionRouter.Bounce(record.EntityId, record.Payload);
                    return;
                case FightEventType.WeaponContact:
                    ActionRouter.WeaponContact(record.EntityId, record.Payload);
                    return;
                case FightEventType.ActionSa:
                    ActionRouter.ActionSa(record.EntityId);
                    return;
                case FightEventType.SmallHurt:
                    ActionRouter.SmallHurt(record.EntityId, record.Payload);
                    return;
                case FightEventType.SilentHurt:
                    ActionRouter.SilentHurt(record.EntityId, record.Payload);
                    return;
                case FightEventType.ContinuousHurt:
                    ActionRouter.ContinuousHurt(record.EntityId, record.Payload);
                    return;
                case FightEventType.Heal:
                    ActionRouter.Heal(record.EntityId, record.Payload);
                    return;
                case FightEventType.StReduction:
                    ActionRouter.StReduction(record.EntityId, record.Payload);
                    return;
                case FightEventType.TongQianChange:
                    ActionRouter.TongQianChange(record.EntityId, record.Payload);
                    return;
                case FightEventType.BigHurt:
                    ActionRouter.BigHurt(record.EntityId, record.Payload);
                    return;
                case FightEventType.AddBuff:
                    ActionRouter.AddBuff(record.EntityId, record.Payload);
                    return;
                case FightEventType.RemoveBuff:
                    ActionRouter.RemoveBuff(record.EntityId, record.Payload);
                    return;
                case FightEventType.CreateProp:
                    ActionRouter.CreateProp(record.EntityId, record.Payload);
                    return;
                case FightEventType.DestroyProp:
                    ActionRouter.DestroyProp(record.EntityId, record.Payload);
                    return;
                case FightEventType.ChangeProp:
                    ActionRouter.ChangeProp(record.EntityId, record.Payload);
                    return;
            }
        }


        /// <summary>
        /// Picks the highest-priority moment in the list, dispatches only that one and drops the
        /// rest. A slot is chosen by kind and entity group, and a later record with the same kind
        /// and group overwrites an earlier one. Example: a BigHurtMoment for entity 3 (slot 7) and
        /// a HitDownMoment for entity 0 (slot 2) in one list dispatch only the HitDownMoment.
        /// </summary>
        private static void DispatchTopMoment(System.Collections.Generic.List<EntityRecord> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                EntityRecord record = records[i];
                switch (records[i].PayloadKind)
                {
                    case FightEventType.DieMoment:
                        // Entity ids 0 and 1 take the even slot, so they win over any other id
                        // with the same moment kind.
                        if (record.EntityId == 0 || record.EntityId == 1)
                        {
                            pendingMoments[0] = record;
                            hasMoment[0] = true;
                        }
                        else
                        {
                            pendingMoments[1] = record;
                            hasMoment[1] = true;
                        }

                        break;
                    case FightEventType.HitDownMoment:
                        if (record.EntityId == 0 || record.EntityId == 1)
                        {
                            pendingMoments[2] = record;
                            hasMoment[2] = true;
                        }
                        else
                        {
                            pendingMoments[3] = record;
                            hasMoment[3] = true;
                        }

                        break;
                    case FightEventType.StepDownMoment:
                        if (record.EntityId == 0 || record.EntityId == 1)
                        {
                            pendingMoments[4] = record;
                            hasMoment[4] = true;
                        }
                        else
                        {
                            pendingMoments[5] = record;
                            hasMoment[5] = true;
                        }

                        break;
                    case FightEventType.BigHurtMoment:
                        if (record.EntityId == 0 || record.EntityId == 1)
                        {
                            pendingMoments[6] = record;
                            hasMoment[6] = true;
                        }
                        else
                        {
                            pendingMoments[7] = record;
                            hasMoment[7] = true;
                        }

                        break;
                    case FightEventType.ActionUltMoment:
                        if (record.EntityId == 0 || record.EntityId == 1)
                        {
                            pendingMoments[8] = record;
                            hasMoment[8] = true;
                        }
                        else
                        {
                            pendingMoments[9] = record;
                            hasMoment[9] = true;
                        }

                        break;
                }
            }

            // The ascending scan means lower slots win: die beats hit down, hit down beats step
            // down, then big hurt, then ultimate. The break stops after the first filled slot.
            for (int j = 0; j < hasMoment.Length; j++)
            {
                if (hasMoment[j])
                {
                    EntityRecord selected = pendingMoments[j];
                    DispatchMoment(selected);
                    // Logs the chosen kind and its slot index.
                    UnityEngine.Debug.Log(StringDecoder.MomentLogText("") + selected.PayloadKind + StringDecoder.MomentLogText("qA==") + j);
                    break;
                }
            }

            // Clearing every slot is required because the arrays are static; without it, a moment
            // from this call would be dispatched again on the next call even if no new record
            // arrived.
            for (int k = 0; k < hasMoment.Length; k++)
            {
                hasMoment[k] = false;
                pendingMoments[k] = default(EntityRecord);
            }
        }


        /// <summary>
        /// Only the five moment kinds do anything here; any other kind is ignored by the default
        /// branch.
        /// </summary>
        private static void DispatchMoment(EntityRecord record)
        {
            switch (record.PayloadKind)
            {
                default:
                    return;
                case FightEventType.ActionUltMoment:
                    ActionRouter.ActionUltMoment(record.EntityId);
                    return;
                case FightEventType.BigHurtMoment:
                    ActionRouter.BigHurtMoment(record.EntityId, record.Payload);
                    return;
                case FightEventType.StepDownMoment:
                    ActionRouter.StepDownMoment(record.EntityId, record.Payload);
                    return;
                case FightEventType.HitDownMoment:
                    ActionRouter.HitDownMoment(record.EntityId);
                    return;
                case FightEventType.DieMoment:
                    ActionRouter.DieMoment(record.EntityId);
                    return;
            }
        }


        /// <summary>
        /// Card events skip the moment logic and are dispatched one by one in list order.
        /// </summary>
        public static void ProcessCardEvents(System.Collections.Generic.List<CardEvent> events)
        {
            ProcessCardEventList(events);
        }


        private static void ProcessCardEventList(System.Collections.Generic.List<CardEvent> events)
        {
            foreach (var cardEvent in events)
            {
                ProcessCardEvent(cardEvent);
            }
        }


        private static void ProcessCardEvent(CardEvent cardEvent)
        {
            // Action types not listed are ignored.
            switch (cardEvent.Type)
            {
                default:
                    return;
                case ActionType.Move:
                    CardCommands.Move(cardEvent.isHost, cardEvent.index);
                    return;
                case ActionType.Confirm:
                    CardCommands.Confirm(cardEvent.isHost, cardEvent.index, cardEvent.target);
                    return;
                case ActionType.Cancel:
                    CardCommands.Cancel(cardEvent.isHost, cardEvent.target);
                    return;
            }
        }


        /// <summary>
        /// Both arrays get ten entries: five moment kinds times two entity groups.
        /// </summary>
        static MomentDispatcher()
        {
            pendingMoments = new EntityRecord[10];
            hasMoment = new bool[10];
        }
}


/// <summary>
/// Each method takes the entity id as team, looks up that Character with MatchManager.GetFight and
/// forwards the payload fields. The explicit casts throw if the payload is not the info type that
/// the event kind expects.
/// </summary>
public static class ActionRouter
{
    public static void Bounce(int team, ISerializable data)
    {
        var info = (BounceInfo)data;
        MatchManager.GetFight(team).Bounce(info.myVel, info.normal);
    }
    
    
    public static void WeaponContact(int team, ISerializable data)
    {
        var info = (WeaponContactInfo)data;
        // Reaches the Character's weapon and replays the impact effect and sound for a contact
        // recorded by WeaponController.OnCollisionEnter2D.
        MatchManager.GetFight(team).Weapon.ApplyWeaponHit(info.myLayer, info.otherLayer, info.WeaponContactPoint, info.Normal);
    }
    
    
    /// <summary>
    /// ActionSa, ActionUltMoment, HitDownMoment and DieMoment carry no payload; only the id is
    /// used.
    /// </summary>
    public static void ActionSa(int team)
    {
        MatchManager.GetFight(team).ActionSa();
    }


    public static void ActionUltMoment(int team)
    {
        MatchManager.GetFight(team).ActionUlt();
    }


    public static void SmallHurt(int team, ISerializable data)
    {
        var info = (HurtInfo)data;
        MatchManager.GetFight(team).SmallHurt(info.amount, info.normal, info.point);
    }
    
    
    public static void SilentHurt(int team, ISerializable data)
    {
        // Silent hurt reads ActionResultInfo, so unlike the other hurts it passes only an amount,
        // with no normal or contact point.
        var info = (ActionResultInfo)data;
        MatchManager.GetFight(team).SilentHurt(info.amount);
    }
    
    
    public static void ContinuousHurt(int team, ISerializable data)
    {
        var info = (HurtInfo)data;
        MatchManager.GetFight(team).ContinuousHurt(info.amount, info.normal, info.point);
    }
    
    
    public static void Heal(int team, ISerializable data)
    {
        var info = (ActionResultInfo)data;
        MatchManager.GetFight(team).Heal(info.amount);
    }
    
    
    public static void StReduction(int team, ISerializable data)
    {
        var info = (ActionResultInfo)data;
        MatchManager.GetFight(team).ReduceSt(info.amount);
    }
    
    
    public static void TongQianChange(int team, ISerializable data)
    {
        var info = (ActionResultInfo)data;
        MatchManager.GetFight(team).ChangeTongQian(info.amount);
    }
    
    
    public static void BigHurt(int team, ISerializable data)
    {
        var info = (HurtInfo)data;
        // The final false marks an ordinary big hurt.
        MatchManager.GetFight(team).BigHurt(info.amount, info.normal, info.point, false);
    }


    public static void BigHurtMoment(int team, ISerializable data)
    {
        var info = (HurtInfo)data;
        // Same call as BigHurt but with the last flag true, used when a big hurt is the moment
        // DispatchTopMoment chose.
        MatchManager.GetFight(team).BigHurt(info.amount, info.normal, info.point, true);
    }
    
    
    public static void StepDownMoment(int team, ISerializable data)
    {
        var info = (HurtInfo)data;
        MatchManager.GetFight(team).StepDown(info.amount, info.normal, info.point);
    }
    
    
    public static void HitDownMoment(int team)
    {
        MatchManager.GetFight(team).HitDown();
    }
    
    
    public static void DieMoment(int team)
    {
        MatchManager.GetFight(team).Die();
    }
    
    
    public static void AddBuff(int team, ISerializable data)
    {
        var info = (AddBuffInfo)data;
        // Besides kind and ticks, the payload's SenderId is passed through.
        MatchManager.GetFight(team).AddBuff(info.kind, info.ticks, info.SenderId);
    }
    
    
    public static void RemoveBuff(int team, ISerializable data)
    {
        var info = (RemoveBuffInfo)data;
        MatchManager.GetFight(team).RemoveBuff(info.kind);
    }


    public static void CreateProp(int team, ISerializable data)
    {
        var info = (CreatePropInfo)data;
        MatchManager.GetFight(team).CreateProp(info.id, info.instanceId, info.prefabPath, info.SenderId, info.position);
    }
    
    
    public static void DestroyProp(int team, ISerializable data)
    {
        var info = (DestroyPropInfo)data;
        MatchManager.GetFight(team).DestroyProp(info.instanceId);
    }
    
    
    public static void ChangeProp(int team, ISerializable data)
    {
        var info = (ChangePropInfo)data;
        MatchManager.GetFight(team).ChangeProp(info.instanceId, info.weaponType);
    }
}

public partial struct EntityRecord
{
    /// <summary>
    /// The factory picks the payload's concrete type from PayloadKind; when it returns null no
    /// payload is read, so a writer must leave Payload null for exactly those kinds or the stream
    /// falls out of step.
    /// </summary>
    public void Read(StateStream stream)
    {
        this.EntityId = ValueCodec.ReadId(stream);
        PayloadKind = (FightEventType)StreamCodec.ReadInt(stream, 0, 20);
        this.Payload = ComponentFactory.CreatePayload(PayloadKind);
        if (this.Payload != null)
        {
            this.Payload.Read(stream);
        }
    }

    public void Write(StateStream stream)
    {
        ValueCodec.WriteId(stream, this.EntityId);
        StreamCodec.WriteInt(stream, (int)PayloadKind, 0, 20);
        if (this.Payload != null)
        {
            this.Payload.Write(stream);
        }
    }

    public int GetSize()
    {
        return SizeTable.IdSize() + BitCounter.IntBits(0, 20) + (this.Payload != null ? this.Payload.GetSize() : 0);
    }
}

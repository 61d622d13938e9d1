using System;
using System.Collections.Generic;

public class ComponentModule : IGameLoop
{
    private ModuleNode m_inst_refrence;

    public virtual void Configure(ref BlockType type, ref List<Type> components)
    {
    }
    public virtual void Initialize()
    {
    }
    public virtual void Update()
    {
    }
    public virtual void Shutdown()
    {
    }
    public virtual void ReceiveArgs(object[] obj)
    {
    }
    public void SetNode(ModuleNode inst)
    {
        m_inst_refrence = inst;
    }
    public bool TryRequest(Type type, object[] obj = null)
    {
        return m_inst_refrence.TryRequestChange(type, obj);
    }
    protected void SendToRoot(object[] obj)
    {
        m_inst_refrence.ForwardToRoot(obj);
    }
    public ComponentModule GetParentModule()
    {
        return m_inst_refrence.GetParentModule();
    }
    public ModuleRoot GetRoot()
    {
        return m_inst_refrence.GetRoot();
    }

}

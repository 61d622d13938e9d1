/*
 * Base class for modules hosted by a ModuleNode. The node creates the module, calls SetNode,
 * Configure and Initialize, then Update each tick, ReceiveArgs on dispatch and Shutdown on
 * teardown. The protected and public helpers all delegate to that node.
 */
using System;
using System.Collections.Generic;

public class ComponentModule : IGameLoop
{
    private ModuleNode m_Node;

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
    public virtual void ReceiveArgs(object[] args)
    {
    }
    public void SetNode(ModuleNode node)
    {
        m_Node = node;
    }
    /// <summary>
    /// Requires SetNode first, and returns true only if the parent node swapped this module for
    /// type.
    /// </summary>
    public bool TryRequest(Type type, object[] args = null)
    {
        return m_Node.TryRequestChange(type, args);
    }
    protected void SendToRoot(object[] args)
    {
        m_Node.ForwardToRoot(args);
    }
    public ComponentModule GetParentModule()
    {
        return m_Node.GetParentModule();
    }
    public ModuleRoot GetRoot()
    {
        return m_Node.GetRoot();
    }

}

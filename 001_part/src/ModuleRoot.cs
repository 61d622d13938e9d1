/*
 * Owns the top of a module tree. Start asks the overridable Configure for a block type and child
 * types and builds the tree. Tick updates the tree and Stop tears it down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModuleRoot
{
    private ModuleNode m_RootNode;

    public ModuleRoot()
    {
    }
    public virtual void Configure(ref BlockType type, ref List<Type> components)
    {
    }

    /// <summary>
    /// The defaults are OR with no types, so without an override nothing is built.
    /// </summary>
    public virtual void Start()
    {
        BlockType blockType = BlockType.Type_OR;
        List<Type> components = new List<Type>();
        Configure(ref blockType, ref components);
        m_RootNode = new ModuleNode(blockType, components, this, null);
        m_RootNode.Build(null);
    }
    public virtual void Tick()
    {
        if (m_RootNode != null)
            m_RootNode.Update();
    }
    public virtual void Stop()
    {
        if (m_RootNode != null)
            m_RootNode.Teardown();

        m_RootNode = null;
    }

    /// <summary>
    /// Needs Start to have run first; after Stop, m_RootNode is null.
    /// </summary>
    public void Dispatch(object[] args)
    {
        m_RootNode.Dispatch(args);
    }
    public bool HasModuleType(Type type)
    {
        return m_RootNode.ContainsModuleType(type);
    }

    public void DebugPrintTree()
    {
        Debug.Log(ToString() + "\n" + m_RootNode.Describe(0));
    }
}

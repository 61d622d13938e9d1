using System;
using System.Collections.Generic;
using UnityEngine;

public class ModuleRoot
{
    private ModuleNode m_Block;

    public ModuleRoot()
    {
    }
    public virtual void Configure(ref BlockType type, ref List<Type> coms)
    {
    }

    public virtual void Start()
    {
        BlockType t = BlockType.Type_OR;
        List<Type> coms = new List<Type>();
        Configure(ref t, ref coms);
        m_Block = new ModuleNode(t, coms, this, null);
        m_Block.Build(null);
    }
    public virtual void Tick()
    {
        if (m_Block != null)
            m_Block.Update();
    }
    public virtual void Stop()
    {
        if (m_Block != null)
            m_Block.Teardown();

        m_Block = null;
    }

    public void Dispatch(object[] obj)
    {
        m_Block.Dispatch(obj);
    }
    public bool HasModuleType(Type t)
    {
        return m_Block.ContainsModuleType(t);
    }

    public void DebugPrintTree()
    {
        Debug.Log(ToString() + "\n" + m_Block.Describe(0));
    }
}

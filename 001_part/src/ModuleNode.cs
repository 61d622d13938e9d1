using System;
using System.Collections.Generic;
using Object = System.Object;


public class ModuleNode
{
    private List<ModuleNode> m_Childrens;
    private ComponentModule m_Component;
    private ModuleRoot m_Inst;
    private ModuleNode m_Parent;
    private Type m_Type;
    private BlockType m_BlockType;
    private List<Type> m_Types;

    public ModuleNode(BlockType type, List<Type> types, ModuleRoot inst, ModuleNode parent)
    {
        m_Childrens = new List<ModuleNode>(); m_Type = null;
        m_BlockType = type;
        m_Types = types;
        m_Parent = parent;
        m_Inst = inst;
    }

    public ModuleNode(Type type, ModuleRoot inst, ModuleNode parent)
    {
        m_Childrens = new List<ModuleNode>();
        m_Types = new List<Type>();
        m_Type = type;
        m_Parent = parent;
        m_Inst = inst;
    }

    public string Describe(int startCount)
    {
        string msg = "";
        if (m_Component != null)
        {
            for (int i = 0; i < startCount * 4; i++)
                msg += " ";
            msg += m_Component.ToString();
            msg += "\n";
        }
        for (int i = 0; i < m_Childrens.Count; i++)
        {
            msg += m_Childrens[i].Describe(startCount + 1);
        }
        return msg;
    }

    public ComponentModule GetParentModule()
    {
        if (m_Parent == null)
        {
            return null;
        }
        return m_Parent.m_Component;
    }
    public ModuleRoot GetRoot()
    {
        return m_Inst;
    }

    public void Build(object[] obj)
    {
        if (m_Type != null)
        {
            m_Component = (ComponentModule)Activator.CreateInstance(m_Type, obj);
            m_Component.SetNode(this);
            m_Component.Configure(ref m_BlockType, ref m_Types);
            m_Component.Initialize();
        }
        for (int i = 0; i < m_Types.Count; i++)
        {
            ModuleNode b = new ModuleNode(m_Types[i], m_Inst, this);
            m_Childrens.Add(b);
            b.Build(null);
            if (m_BlockType == BlockType.Type_OR)
                break;
        }
    }
    public void Teardown()
    {
        for (int i = 0; i < m_Childrens.Count; i++)
        {
            m_Childrens[i].Teardown();
        }
        if (m_Component != null)
            m_Component.Shutdown();

        m_Inst = null;
        m_Parent = null;
        m_Component = null;
        m_Childrens.Clear();

    }

    public void Update()
    {
        for (int i = 0; i < m_Childrens.Count; i++)
        {
            m_Childrens[i].Update();
        }
        if (m_Component != null)
            m_Component.Update();
    }

    public bool TryReplaceChild(ModuleNode b, Type type, object[] obj)
    {
        if (m_BlockType == BlockType.Type_AND)
        {
            return false;
        }

        for (int i = 0; i < m_Childrens.Count; i++)
        {
            if (m_Childrens[i] == b)
            {
                for (int j = 0; j < m_Types.Count; j++)
                {
                    if (m_Types[j] == type)
                    {
                        m_Childrens[i].Teardown();
                        m_Childrens[i] = new ModuleNode(type, m_Inst, this);
                        m_Childrens[i].Build(obj);
                        return true;
                    }
                }
                return false;
            }
        }
        return false;
    }
    public bool TryRequestChange(Type type, object[] obj)
    {
        if (m_Parent != null)
            return m_Parent.TryReplaceChild(this, type, obj);
        return false;
    }


    public void ForwardToRoot(object[] obj)
    {
        m_Inst.Dispatch(obj);
    }
    public void Dispatch(object[] obj)
    {
        for (int i = 0; i < m_Childrens.Count; i++)
        {
            m_Childrens[i].Dispatch(obj);
        }
        if(m_Component != null)
            m_Component.ReceiveArgs(obj);
    }
    public bool ContainsModuleType(Type type)
    {
        if (m_Type == type)
            return true;
        for (int i = 0; i < m_Childrens.Count; i++)
        {
            if (m_Childrens[i].ContainsModuleType(type))
                return true;
        }
        return false;
    }
}

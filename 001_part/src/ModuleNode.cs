/*
 * Builds and runs a tree of ComponentModule instances. Each node holds at most one module plus
 * child nodes made from a list of types. Build creates the module, lets it rewrite the block type
 * and child types, then builds one child for OR or all children for AND. Update, Dispatch and
 * Teardown visit children before the node's own module. A module can ask its parent to swap it for
 * another listed type.
 */
using System;
using System.Collections.Generic;
using Object = System.Object;


public class ModuleNode
{
    private List<ModuleNode> m_Children;
    private ComponentModule m_Component;
    private ModuleRoot m_Root;
    private ModuleNode m_Parent;
    private Type m_ModuleType;
    private BlockType m_BlockType;
    private List<Type> m_ChildTypes;

    /// <summary>
    /// Group node with no module of its own, as made for the root; its children come straight from
    /// types.
    /// </summary>
    public ModuleNode(BlockType blockType, List<Type> types, ModuleRoot root, ModuleNode parent)
    {
        m_Children = new List<ModuleNode>(); m_ModuleType = null;
        m_BlockType = blockType;
        m_ChildTypes = types;
        m_Parent = parent;
        m_Root = root;
    }

    public ModuleNode(Type type, ModuleRoot root, ModuleNode parent)
    {
        m_Children = new List<ModuleNode>();
        m_ChildTypes = new List<Type>();
        m_ModuleType = type;
        m_Parent = parent;
        m_Root = root;
    }

    /// <summary>
    /// A node without a module adds no line but still indents its children, so the root's modules
    /// sit at four spaces.
    /// </summary>
    public string Describe(int depth)
    {
        string msg = "";
        if (m_Component != null)
        {
            for (int i = 0; i < depth * 4; i++)
                msg += " ";
            msg += m_Component.ToString();
            msg += "\n";
        }
        for (int i = 0; i < m_Children.Count; i++)
        {
            msg += m_Children[i].Describe(depth + 1);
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
        return m_Root;
    }

    /// <summary>
    /// args go only to this node's module constructor; children made here get null args.
    /// </summary>
    public void Build(object[] args)
    {
        if (m_ModuleType != null)
        {
            m_Component = (ComponentModule)Activator.CreateInstance(m_ModuleType, args);
            m_Component.SetNode(this);
            // Configure runs before the loop, so a module can change its own node's block type and
            // child types.
            m_Component.Configure(ref m_BlockType, ref m_ChildTypes);
            m_Component.Initialize();
        }
        for (int i = 0; i < m_ChildTypes.Count; i++)
        {
            ModuleNode child = new ModuleNode(m_ChildTypes[i], m_Root, this);
            m_Children.Add(child);
            child.Build(null);
            // OR keeps only the first listed type; for example, types [A, B] build only A, and B
            // can replace it later.
            if (m_BlockType == BlockType.Type_OR)
                break;
        }
    }
    public void Teardown()
    {
        for (int i = 0; i < m_Children.Count; i++)
        {
            m_Children[i].Teardown();
        }
        if (m_Component != null)
            m_Component.Shutdown();

        m_Root = null;
        m_Parent = null;
        m_Component = null;
        m_Children.Clear();

    }

    public void Update()
    {
        for (int i = 0; i < m_Children.Count; i++)
        {
            m_Children[i].Update();
        }
        if (m_Component != null)
            m_Component.Update();
    }

    /// <summary>
    /// Only OR parents allow swaps, and type must be one of their listed child types. The old
    /// subtree is torn down before the new one is built with args.
    /// </summary>
    public bool TryReplaceChild(ModuleNode child, Type type, object[] args)
    {
        if (m_BlockType == BlockType.Type_AND)
        {
            return false;
        }

        for (int i = 0; i < m_Children.Count; i++)
        {
            if (m_Children[i] == child)
            {
                for (int j = 0; j < m_ChildTypes.Count; j++)
                {
                    if (m_ChildTypes[j] == type)
                    {
                        m_Children[i].Teardown();
                        m_Children[i] = new ModuleNode(type, m_Root, this);
                        m_Children[i].Build(args);
                        return true;
                    }
                }
                return false;
            }
        }
        return false;
    }
    public bool TryRequestChange(Type type, object[] args)
    {
        if (m_Parent != null)
            return m_Parent.TryReplaceChild(this, type, args);
        return false;
    }


    public void ForwardToRoot(object[] args)
    {
        m_Root.Dispatch(args);
    }
    public void Dispatch(object[] args)
    {
        for (int i = 0; i < m_Children.Count; i++)
        {
            m_Children[i].Dispatch(args);
        }
        if(m_Component != null)
            m_Component.ReceiveArgs(args);
    }
    /// <summary>
    /// Depth-first search over module types; group nodes have a null type and never match a
    /// non-null type.
    /// </summary>
    public bool ContainsModuleType(Type type)
    {
        if (m_ModuleType == type)
            return true;
        for (int i = 0; i < m_Children.Count; i++)
        {
            if (m_Children[i].ContainsModuleType(type))
                return true;
        }
        return false;
    }
}

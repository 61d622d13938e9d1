/*
 * Adapts IDebugDrawer to Unity: label calls pass straight to Bolt.DebugInfo, while game object
 * selection and indentation do nothing.
 */
using UnityEngine;

namespace BoltInternal {
  public class UnityDebugDrawer : IDebugDrawer {
    bool isEditor;

    public UnityDebugDrawer() {
    }

    void IDebugDrawer.IsEditor(bool value) {
      isEditor = value;
    }

    void IDebugDrawer.SelectGameObject(GameObject gameObject) {
    }

    void IDebugDrawer.Indent(int level) {
    }

    void IDebugDrawer.Label(string text) {
      Bolt.DebugInfo.Label(text);
    }

    void IDebugDrawer.LabelBold(string text) {
      Bolt.DebugInfo.LabelBold(text);
    }

    void IDebugDrawer.LabelField(string label, object value) {
      Bolt.DebugInfo.LabelField(label, value);
    }

    /// <summary>
    /// GUILayout.Space works only during Unity's OnGUI pass, where it inserts a two-pixel gap in
    /// the current layout group.
    /// </summary>
    void IDebugDrawer.Separator() {
      GUILayout.Space(2);
    }
  }
}

/*
 * Holds name-to-Transform lookups that outside code can read but not change. The public
 * IDictionary members that would add, remove or clear throw NotImplementedException. The internal
 * AddEntry, RemoveEntry and ClearEntries let code in the same assembly fill and empty the private
 * dictionary. Lookups, key checks and enumeration pass straight through to that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Array of transforms indexable by name
/// </summary>
public class TransformDictionary : System.Collections.Generic.IDictionary<System.String, UnityEngine.Transform> {

    /// <summary>
    /// The only store behind every member. AddEntry uses Dictionary.Add, so adding a name that is
    /// already present throws ArgumentException instead of replacing it.
    /// </summary>
    private Dictionary<string, Transform> _transforms = new Dictionary<string, Transform>();

    // Properties
    public int Count { get { return _transforms.Count; } }
    /// <summary>
    /// These return the dictionary's own live key and value collections, so they reflect later
    /// AddEntry or RemoveEntry calls.
    /// </summary>
    public ICollection<string> Keys { get { return _transforms.Keys; } }
    public ICollection<Transform> Values { get { return _transforms.Values; } }
    private bool GetIsReadOnly() { return true; }
    /// <summary>
    /// Reports read-only through the explicit interface member, while the internal methods still
    /// change the contents.
    /// </summary>
    bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform>>.IsReadOnly { get { return GetIsReadOnly(); } }

    // Index access (only getters)
    public UnityEngine.Transform this[string name] {
        get {
            // A missing name becomes a KeyNotFoundException whose message lists every stored name
            // via ToString, for example [Hips,Spine].
            if (_transforms.ContainsKey(name)) return _transforms[name];
            else throw new KeyNotFoundException(String.Format("Joint \"{0}\" not found in Skeleton \"{1}\".", name, ToString()));
        }
        set { throw new NotImplementedException("Cannot directly set Transforms in a ReadOnlyTransformDictionary."); }
    }

    // ToString
    public override string ToString() {
        // The keys are copied into an exactly sized array for joining, so an empty dictionary
        // prints "[]".
        string[] names = new string[_transforms.Count];
        _transforms.Keys.CopyTo(names, 0);
        return String.Format("[{0}]", String.Join(",", names));
    }

    // Methods
    internal void AddEntry(string name, Transform transform) { _transforms.Add(name, transform); }
    /// <summary>
    /// Returns false when the name is absent rather than throwing.
    /// </summary>
    internal bool RemoveEntry(string name) { return _transforms.Remove(name); }
    internal void ClearEntries() { _transforms.Clear(); }

    // IDictionary (mostly unsupported)
    public bool ContainsKey(System.String key) { return _transforms.ContainsKey(key); }
    /// <summary>
    /// The non-throwing lookup: it returns false and sets value to null when the name is missing.
    /// </summary>
    public bool TryGetValue(System.String key, out Transform value) { return _transforms.TryGetValue(key, out value); }
    public void Add(System.String key, UnityEngine.Transform value) { throw new NotImplementedException("Cannot directly Add Transforms to a ReadOnlyTransformDictionary."); }
    public bool Remove(System.String key) { throw new NotImplementedException("Cannot directly Remove Transforms from a ReadOnlyTransformDictionary."); }
    public void Add(System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform> item) { throw new NotImplementedException(); }
    public void Clear() { throw new NotImplementedException(); }
    private void CopyToInternal(System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform>[] array, int arrayIndex) { throw new NotImplementedException(); }
    void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform>>.CopyTo(System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform>[] array, int arrayIndex) { CopyToInternal(array, arrayIndex); }

    public bool Contains(System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform> item) { throw new NotImplementedException(); }
    public bool Remove(System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform> item) { throw new NotImplementedException(); }
    public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<System.String, UnityEngine.Transform>> GetEnumerator() { return _transforms.GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _transforms.GetEnumerator(); }
	/// <summary>
	/// Starts empty; entries arrive only through AddEntry.
	/// </summary>
	public TransformDictionary () {}
}

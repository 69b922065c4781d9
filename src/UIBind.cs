using System.Collections.Generic;
using System;

/// <summary>
/// Provides a key-based observable store. A lazily created singleton maps each key to a BindData
/// holding the last value and its listeners. Bind adds a listener and calls it at once with the
/// current value. Set stores a value and calls every listener for that key. A Set before any Bind
/// still creates the entry, so a later Bind receives the value.
/// </summary>
public class UIBind {
    #region Singleton

    public static UIBind Instance {
        get {
            if (UIBind.instance == null) {
                UIBind.instance = new UIBind();
            }
            return UIBind.instance;
        }
    }
    static UIBind instance;
    UIBind() {
    }
    #endregion //Singleton
    Dictionary<string, BindData> dataMap = new Dictionary<string, BindData>();

    /// <summary>
    /// The new listener is called right away, with null if the key has no value yet.
    /// </summary>
    public void Bind(string key, Action<object> method) {
        if (dataMap.ContainsKey(key)) {
            dataMap[key].AddListener(method);
        } else {
            BindData dt = new BindData();
            dt.AddListener(method);
            dataMap.Add(key, dt);
        }
    }
    /// <summary>
    /// Unbinding an unknown key does nothing.
    /// </summary>
    public void Unbind(string key, Action<object> method) {
        if (dataMap.ContainsKey(key)) {
            dataMap[key].RemoveListener(method);
        }
    }

    public void Set(string key, object data) {
        if (dataMap.ContainsKey(key)) {
            dataMap[key].SetData(data);
        } else {
            BindData dt = new BindData();
            dt.SetData(data);
            dataMap.Add(key, dt);
        }
    }

    /// <summary>
    /// Null is returned both for an unknown key and for a key whose value was set to null.
    /// </summary>
    public object GetData(string key) {
        if (dataMap.ContainsKey(key))
            return dataMap[key].GetData();
        return null;
    }

}


public class BindData {
    object data;

    List<Action<object>> listeners = new List<Action<object>>();
    public BindData() {
    }

    public void AddListener(Action<object> m) {
        // The listener is registered before it is called, so a Set made from inside that call also
        // reaches it.
        listeners.Add(m);
        m(data);

    }
    public void RemoveListener(Action<object> m) {
        // List.Remove drops only the first matching delegate, so a method bound twice needs two
        // Unbind calls.
        listeners.Remove(m);
    }

    public void SetData(object data) {
        this.data = data;
        NotifyListeners();
    }
    public object GetData() {
        return data;
    }

    void NotifyListeners() {
        // A copy is walked, so a listener may bind or unbind on this key during the loop.
        foreach (Action<object> l in listeners.ToArray()) {
            l(data);
        }
    }

}

/*
 * Keeps a list of prefab instances under this transform, reusing deactivated ones instead of
 * instantiating new ones. CreateList clears and rebuilds a list of a given size, AddElement
 * appends one, and ClearList sends every element back to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListController : MonoBehaviour {
	public GameObject prefab;

	private List<GameObject> pooledListElements = new List<GameObject>();
	private List<GameObject> listElements = new List<GameObject>();

	private GameObject GetElement() {
		GameObject e;

		if(pooledListElements.Count > 0) {
			e = pooledListElements[0];
			pooledListElements.RemoveAt(0);
		} else {
			e = Instantiate(prefab);
			e.transform.SetParent(this.transform);
			e.transform.localScale = Vector3.one;
			e.transform.localPosition = Vector3.zero;
		}

		listElements.Add(e);
		return e;
	}

	void ReturnElement(GameObject element) {
		element.SetActive(false);
		pooledListElements.Add(element);
		// Pooled elements move to the end, so active ones keep their order at the front.
		element.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Returns the live list, which ClearList empties.
	/// </summary>
	public List<GameObject> GetElements() {
		return listElements;
	}

	public void ClearList(Action<GameObject> onElementPooled = null) {
        foreach (var o in listElements)
        {
            ReturnElement(o);
            if(onElementPooled != null) {
                onElementPooled(o);
            }
        }
        listElements.Clear();
    }

	public void CreateList(int amount, Action<int, GameObject> onElementCreated, Action<GameObject> onElementPooled = null) {
		ClearList(onElementPooled);
		for(int i = 0; i < amount; i++) {
			GameObject o = GetElement();
            o.transform.SetAsLastSibling();
			o.SetActive(true);
			// Here elements are active before onElementCreated runs, while AddElement calls it
			// before activating.
			onElementCreated(i, o);
        }
	}

    public void AddElement(Action<GameObject> onElementCreated) {
        GameObject o = GetElement();
        onElementCreated(o);
        o.transform.SetAsLastSibling();
        o.SetActive(true);
    }
}

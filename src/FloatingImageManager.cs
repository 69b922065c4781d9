/*
 * Flies pooled images from a start point to a configured target, with one pool and one setting per
 * id. Awake registers the singleton and builds both lookups from data. Fly takes a pooled or new
 * object and starts its movement. On arrival it fires the id's UIBind action and later returns the
 * object to its pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FloatingImageManager : MonoBehaviour {
    public static FloatingImageManager Instance { get; private set; }
    public List<FloatingImageData> data;
    Dictionary<string, FloatingImageData> dict = new Dictionary<string, FloatingImageData>();
    Dictionary<string, List<FloatingImageObject>> pools = new Dictionary<string, List<FloatingImageObject>>();
    /// <summary>
    /// Rate limit: Fly runs only while count is at most 12, so up to 13 flights start per window.
    /// Update resets count once the timer passes 0.25 seconds.
    /// </summary>
    const float TIME_LIMIT = 0.25f;
    const int COUNT_LIMIT = 12;
    float timer;
    int count;

    private void Awake() {
        Instance = this;

        foreach(var d in data) {
            // Dictionary.Add throws on a repeated id, and Fly or GetObject throws for an id
            // missing from data.
            dict.Add(d.id, d);
            pools.Add(d.id, new List<FloatingImageObject> ());
        }
    }

    private void Update() {
        timer += Time.deltaTime;
        if(timer > TIME_LIMIT) {
            count = 0;
            timer = 0.0f;
        }
    }

    public void Fly(string id, Vector3 start) {

        if(count <= COUNT_LIMIT) {
            GameObject target = dict[id].target;
            
            FloatingImageObject obj = GetObject(id);
            obj.transform.position = start;
            obj.gameObject.SetActive(true);
            obj.GetComponent<FloatingImageObject>().Set(obj.transform.localPosition, target.transform.localPosition, (o) => {
                UIBind.Instance.Set(dict[id].onCompleteAction, true);
                // Pooling waits destroyDelay in real time after arrival.
                Util.CallRealTimeDelayed(o.destroyDelay, () => {
                    pools[id].Add(o);
                    o.gameObject.SetActive(false);
                });
            });

            count += 1;
        }
    }

    FloatingImageObject GetObject(string id) {
        if(pools[id].Count == 0) {
            FloatingImageObject prefab = dict[id].prefab;
            FloatingImageObject newO = Instantiate(prefab);
            newO.transform.SetParent(this.transform);
            newO.transform.localScale = Vector3.one;

            return newO;
        }
        
        FloatingImageObject o = pools[id].First();
        pools[id].Remove(o);

        return o;
    }
}

[Serializable]
public class FloatingImageData {
    public string id;
    public GameObject target;
    public FloatingImageObject prefab;
    public string onCompleteAction;
}

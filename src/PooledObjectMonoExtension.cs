/*
 * A component that stores a string key on its GameObject, read and written through the accessors.
 */
using UnityEngine;

public class PooledObjectMonoExtension : MonoBehaviour
{
    [SerializeField]
    public string objectKey;
    public void SetKey(string key)
    {
        objectKey = key;
    }
    public string GetKey()
    {
        return objectKey;
    }
}

/*
 * Lets Unity serialize a Dictionary by copying its pairs into parallel key and value arrays before
 * serialization and rebuilding the dictionary from them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SerializableDictionary<K,V> : ISerializationCallbackReceiver
{

  [SerializeField]
  private K[] keys;
  [SerializeField]
  private V[] values;

  protected SerializableDictionary(){}

  /// <summary>
  /// New assigns an empty dictionary, which the constructor leaves null; OnBeforeSerialize reads
  /// its Count.
  /// </summary>
  public static T New<T>()  where T : SerializableDictionary<K,V>, new() {
      T dict = new T();
      dict.dictionary = new Dictionary<K, V>();
      return dict;
  }

  public Dictionary<K,V> dictionary;

  public void OnAfterDeserialize() {
    int count = keys.Length;
    dictionary = new Dictionary<K, V>(count);
    for(int i = 0; i < count; i++) {
      // Indexer assignment means a repeated key keeps its last value instead of throwing.
      dictionary[keys[i]] = values[i];
    }
    keys = null;
    values = null;
  }

  public void OnBeforeSerialize() {
    int count = dictionary.Count;
    keys      = new K[count];
    values    = new V[count];

    int i = 0;
    foreach(KeyValuePair<K, V> kvp in dictionary) {
      keys[i]   = kvp.Key;
      values[i] = kvp.Value;
      i++;
    }
  }

}

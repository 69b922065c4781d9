/*
 * Keeps named sprite tables as assets loaded from Resources under SpriteLoaders/, each found by id
 * and cached in a static map. Sprites are keyed by string in a serializable dictionary. GetSprite
 * takes "loaderId@spriteKey" and uses the part before the @ to pick the table and the part after
 * it to pick the entry.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class StringSpriteDictionary : SerializableDictionary<string, Sprite> {};

public class SpriteLoader : ScriptableObject {

	public string id;

    public string path;

    [SerializeField]
	public StringSpriteDictionary stringSprite = SerializableDictionary<string, Sprite>.New<StringSpriteDictionary>();

	private Dictionary<string, Sprite> spriteMap {
		get {
			return stringSprite.dictionary;
		}
	}
	private static Dictionary<string, SpriteLoader> instances = new Dictionary<string, SpriteLoader>();

	private SpriteLoader () {}

	public static SpriteLoader Instance(string id) {
		// The load result is cached even when it is null, so a missing asset is not loaded again.
		if(!instances.ContainsKey(id))
			instances.Add(id, Resources.Load<SpriteLoader>("SpriteLoaders/"+id));

		return instances[id];
	}


    /**
     * Gets a Sprite based on a shortened path string (for example, text@textSprite)
     **/
    public static Sprite GetSprite(string path)
	{
		string[] parts = path.Split('@');
		SpriteLoader loader = Instance(parts[0]);
		if (loader != null)
		{
			return loader.Get(parts[1]);
		}
		return null;
	}

    public void Add(string path, Sprite sprite) {
		// Dictionary.Add throws on a key that is already present.
		spriteMap.Add(path, sprite);
	}

	public Sprite Get(string path) {
		// A missing key returns null rather than throwing.
		if(spriteMap.ContainsKey(path))
			return spriteMap[path];
		return null;
	}
	
	public int GetCount() {
		return spriteMap.Count;
	}
	
	public void Clear() {
		spriteMap.Clear();
	}

	public List<string> GetPathList() {
		return spriteMap.Keys.ToList();
	}
}

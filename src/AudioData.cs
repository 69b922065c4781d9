/*
 * ScriptableObject holding the game's sound clips and resolving lowercase effect names to them.
 * OnEnable builds the name-to-clip table from the assigned fields, so GetEffectClip works only
 * after Unity has enabled the asset.
 */
using System.Collections.Generic;
using UnityEngine;
public class AudioData : ScriptableObject
{
    public AudioClip None;
    public AudioClip UI_TAP;
    public AudioClip PLAY;
    public AudioClip NEW_HIGHSCORE;
    public AudioClip GAME_OVER;
    public AudioClip BLOCK_HIT;
    public AudioClip REMOVE_BLOCK;
    public AudioClip STAR_GAINED;
    public AudioClip LEVEL_COMPLETED;
    private Dictionary<string, AudioClip> effectToClipMap;
    private void OnEnable()
    {
        this.effectToClipMap = new Dictionary<string, AudioClip>
        {
            { "none", null },
            { "uitap", this.UI_TAP },
            { "blockhit", this.BLOCK_HIT },
            { "removeblock", this.REMOVE_BLOCK },
            { "play", this.PLAY },
            { "newhighscore", this.NEW_HIGHSCORE },
            { "stargained", this.STAR_GAINED },
            { "gameover", this.GAME_OVER },
            { "levelcompleted", this.LEVEL_COMPLETED }
        };
    }
    public AudioClip GetEffectClip(string effect)
    {
        // Indexer lookup: "none" yields null rather than the None field, and a name missing from
        // the table throws KeyNotFoundException.
        return this.effectToClipMap[effect];
    }
}

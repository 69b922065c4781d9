/*
 * Unique game-context component tracking the active pack, its timer, queued packs, offered packs
 * and a start-date string.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

[Game]
[Unique]
public class BoosterPacksComponent : IComponent
{
    public string activePack;
    public List<string> packQueue;
    public float activePackTimer;
    public string lastStartDate;
    public List<string> offeredPacks;
}

/*
 * Shapes for deserializing the arena list. Json.NET throws if the "Arenas" property is absent,
 * because it is marked Required.Always.
 */
using Newtonsoft.Json;
using System;

namespace Assets.Scripts.Domain
{
    public class ArenaInfo
    {
        public string Id;

        public int BetSoft { get; set; }

        public ResourceInfo ResourceInfo { get; set; }
    }

    [Serializable]
    public class AvailableArenas
    {
        [JsonProperty(Required = Required.Always)]
        public ArenaInfo[] Arenas { get; set; }
    }
}

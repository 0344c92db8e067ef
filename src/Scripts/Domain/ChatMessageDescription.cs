/*
 * Describes a chat message template whose type, icon, order, localized text id and text colour are
 * read from the inherited Meta dictionary under fixed keys. The computed properties carry
 * JsonIgnore, so only the stored properties are serialized. CreateText builds a text-type
 * description in code by filling those same keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Domain
{
    public class ChatMessageDescription : EntityBase
    {
        private const string TypeMetaKey = "type";
        private const string IconIdMetaKey = "icon_id";
        private const string OrderMetaKey = "order";
        private const string TextLocalizationIdMetaKey = "text_loc_id";
        private const string TextColorMetaKey = "text_color";

        public string Category { get; set; }

        [JsonIgnore]
        public string Type => GetMetaValue(TypeMetaKey);

        [JsonIgnore]
        public string IconId => GetMetaValue(IconIdMetaKey);

        [JsonIgnore]
        public int Order => GetMetaValueAsInt(OrderMetaKey);

        [JsonIgnore]
        public string TextLocalizationId => GetMetaValue(TextLocalizationIdMetaKey);

        /// <summary>
        /// Falls back to black unless the stored value is exactly six hex digits, e.g. "FF8000"
        /// gives (1, 0.502, 0).
        /// </summary>
        [JsonIgnore]
        public Color TextColor => GetMetaValueAsColor(TextColorMetaKey);

        /// <summary>
        /// Leaves Id and Category null. textColor must be six hex digits without a leading '#', or
        /// TextColor reads it as black.
        /// </summary>
        public static ChatMessageDescription CreateText(string textLocalizationId, string textColor)
        {
            return new ChatMessageDescription
            {
                Meta = new Dictionary<string, string>
                {
                    {TypeMetaKey, "text"},
                    {TextLocalizationIdMetaKey, textLocalizationId},
                    {TextColorMetaKey, textColor}
                }
            };
        }
    }
}

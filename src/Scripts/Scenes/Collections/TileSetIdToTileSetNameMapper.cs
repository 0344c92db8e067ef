/*
 * Maps a tile-set id string to its localized title for six known ids. Any other id, null included,
 * throws ArgumentOutOfRangeException.
 */
using System;
using I2.Loc;

namespace Assets.Scripts.Scenes.Collections
{
    public class TileSetIdToTileSetNameMapper
    {
        public string GetTitleById(string id)
        {
            // The cases match TileSetMapper.GetTitle, which does the same mapping from the TileSet
            // enum, so a new set needs an entry in both.
            switch (id)
            {
                case "base":
                    return ScriptLocalization.collections_title_tilesset_basic;
                case "glass":
                    return ScriptLocalization.collections_title_tilesset_novice;
                case "stone":
                    return ScriptLocalization.collections_title_tilesset_master;
                case "metal":
                    return ScriptLocalization.collections_title_tilesset_champion;
                case "jewel":
                    return ScriptLocalization.collections_title_tilesset_legend;
                case "unique":
                    return ScriptLocalization.collections_title_tilesset_unique;
            }

            throw new ArgumentOutOfRangeException();
        }
    }
}

/*
 * Exposes the selected tile and an event for when it changes.
 */
using Assets.Scripts.Domain.Dto.Resources;
using System;

namespace Assets.Scripts.Scenes
{
    public interface ISelectedTileStorage
    {
        TileResourceDto SelectedTile { get; }

        event EventHandler SelectedTileChanged;
    }
}

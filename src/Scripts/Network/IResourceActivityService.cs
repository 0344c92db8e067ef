/*
 * Checks whether a resource id is active and exposes an event for activations.
 */
using System;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Network
{
    public interface IResourceActivityService
    {
        bool IsResourceActive(string id);

        event EventHandler<ResourceActivatedArgs> ResourceActivaed;
    }
}

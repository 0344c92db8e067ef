/*
 * Two event argument types, one for an activated resource and one for a bought resource, each
 * wrapping the resource passed to its constructor.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    public class ResourceActivatedArgs : EventArgs
    {
        public ResourceBase Resource { get; private set; }

        public ResourceActivatedArgs(ResourceBase resource)
        {
            Resource = resource;
        }
    }

    public class ResourceBoughtArgs : EventArgs
    {
        public ResourceBase Resource { get; private set; }

        public ResourceBoughtArgs(ResourceBase resource)
        {
            Resource = resource;
        }
    }
}

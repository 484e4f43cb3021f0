/*
 * Holds a serialized item configuration pool on a scene object and forwards its configuration
 * list. Reading or setting that list requires itemConfigurationPool to be assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemConfigurationPoolMono : MonoBehaviour
{
    public ItemConfigurationPool itemConfigurationPool;

    public List<ItemConfiguration> ItemConfigurations
    {
        get
        {
            return itemConfigurationPool.itemConfigurations;
        }
        set
        {
            itemConfigurationPool.itemConfigurations = value;
        }
    }
}
